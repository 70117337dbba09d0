using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Commons
{
    /// <summary>
    /// This <see cref="SerializationBinder"/> is used for deserializing serialized objects from different assemblies. This is needed for plugins supplying their own process models.
    /// </summary>
    public class Binder : SerializationBinder
    {
        /// <summary>
        /// Helper method for resolving types during deserialization.
        /// </summary>
        /// <param name="assemblyName">The assmebly where the type resides.</param>
        /// <param name="typeName">The type name.</param>
        /// <returns>The requested type.</returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The type name and assembly are joined into an assembly-qualified name so types from
            // plugin assemblies resolve. Type.GetType returns null when nothing matches, so the
            // check below turns that into a SerializationException naming both parts.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null)
            {
                throw new SerializationException(
                    String.Format("Type {0} from assembly {1} could not be bound.",
                    typeName, assemblyName));
            }
            return type;
        }

        /// <summary>
        /// Helper method for resolving serialized types.
        /// </summary>
        /// <param name="serializedType">The serialized type.</param>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="typeName">The type name.</param>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Leaves the written type and assembly names to the base binder; only reading is
            // customised.
            base.BindToName(serializedType, out assemblyName, out typeName);
        }
    }
}
