/*
 * Limits which types BinaryFormatter may create when reading a file, as the plugin's Deserialize
 * installs it. BindToType resolves the recorded assembly and type name and throws
 * SerializationException unless IsPermitted accepts the result. BindToName keeps the default
 * naming used on write.
 */
using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    public class Binder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

            // An unresolvable name returns null from Type.GetType and is rejected the same way as
            // a disallowed type.
            if (typeToDeserialize == null || !IsPermitted(typeToDeserialize))
            {
                throw new SerializationException(String.Format("Type {0} from assembly {1} could not be bound.", typeName, assemblyName));
            }

            return typeToDeserialize;
        }

        private static bool IsPermitted(Type type)
        {
            // The check recurses, so int[] passes through its element type int, and List<LeafNode>
            // passes because List<> is a System.Collections.Generic definition in the core library
            // and LeafNode is in this assembly.
            if (type.IsArray)
            {
                return IsPermitted(type.GetElementType());
            }

            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                bool permittedDefinition = definition == typeof(Nullable<>)
                    || (definition.Assembly == typeof(object).Assembly && definition.Namespace == "System.Collections.Generic");
                if (!permittedDefinition)
                {
                    return false;
                }

                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsPermitted(argument))
                    {
                        return false;
                    }
                }

                return true;
            }

            // Non-generic types pass only if they come from this assembly or the model's assembly,
            // or are primitives, enums, or one of the listed value types and string.
            return type.Assembly == typeof(Binder).Assembly
                || type.Assembly == typeof(AbstractProcessModel).Assembly
                || type.IsPrimitive
                || type.IsEnum
                || type == typeof(string)
                || type == typeof(decimal)
                || type == typeof(DateTime)
                || type == typeof(TimeSpan)
                || type == typeof(Guid);
        }

        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            base.BindToName(serializedType, out assemblyName, out typeName);
        }
    }
}
