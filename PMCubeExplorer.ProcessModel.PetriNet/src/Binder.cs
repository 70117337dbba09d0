using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.PetriNet
{
  /// <summary>
	/// SerializationBinder that resolves serialized types by their type and assembly names.
	/// </summary>
	public class Binder : SerializationBinder
	{
    /// <summary>
    /// Controls the binding of a serialized object to a type.
    /// </summary>
    /// <param name="assemblyName">Specifies the <see cref="System.Reflection.Assembly"/> name of the serialized object.</param>
    /// <param name="typeName">Specifies the <see cref="System.Type"/> name of the serialized object.</param>
    /// <returns>The type of the object to deserialize.</returns>
    /// <exception cref="System.Runtime.Serialization.SerializationException">
    /// The type could not be bound.
    /// </exception>
    public override Type BindToType(string assemblyName, string typeName)
    {
      // Builds an assembly-qualified name such as "TypeName, AssemblyName"; Type.GetType returns
      // null rather than throwing when it cannot resolve it.
      Type retobj = Type.GetType(typeName + ", " + assemblyName);
      // A null result becomes a SerializationException naming both parts, so the formatter reports
      // which type failed.
      if (retobj == null)
        throw new SerializationException(String.Format("Type {0} from assembly {1} could not be bound.", typeName, assemblyName));
          
      return retobj;
    }

    /// <summary>
    /// Controls the binding of an object to a specified type.
    /// </summary>
    /// <param name="serializedType">The type of the object the formatter creates a new instance of.</param>
    /// <param name="assemblyName">Specifies the <see cref="System.Reflection.Assembly"/> name of the serialized object.</param>
    /// <param name="typeName">Specifies the <see cref="System.Type"/> name of the serialized object.</param>
    public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
    {
      // Defers to the base binder, which leaves both names null so the formatter writes its
      // default names.
      base.BindToName(serializedType, out assemblyName, out typeName);
    }
  }
}
