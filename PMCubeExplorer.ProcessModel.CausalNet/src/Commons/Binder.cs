using System;
using System.Linq;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Commons
{
    /// <summary>
    /// Serialization binder handling the deserialization of process models.
    /// </summary>
    public class Binder : SerializationBinder
    {
        /// <summary>
        /// Translates assembly and type information back to a type.
        /// </summary>
        /// <param name="assemblyName">Assembly name</param>
        /// <param name="typeName">Type name</param>
        /// <returns>Deserialized type</returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Joining the names gives an assembly-qualified name, so the type is looked up in the
            // recorded assembly rather than only in the calling one.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null)
            {
                // Throwing instead of returning null makes an unresolvable type stop the whole
                // deserialization, with both names in the message.
                throw new SerializationException(string.Format(
                        "Type {0} from assembly {1} could not be bound.", typeName, assemblyName));
            }
            return type;
        }

        /// <summary>
        /// Translates type to its name.
        /// </summary>
        /// <param name="serializedType">Type to be translated</param>
        /// <param name="assemblyName">Assembly name</param>
        /// <param name="typeName">Type name</param>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // The base leaves both names unset, so the formatter writes its default names.
            base.BindToName(serializedType, out assemblyName, out typeName);
        }
    }
}
