using System;
using System.IO;
using System.Reflection;
namespace PMCubeExplorer.Commons
{
    /// <summary>
    /// This class contains utility methods for working with Reflection API
    /// </summary>
    public static class ReflectionUtil

    {

        /// <summary>
        /// Call methodName on object obj.
        /// </summary>
        /// <param name="obj">object on whih method should be called</param>
        /// <param name="methodName">name of the method that should be called</param>
        /// <param name="bindingFlags">flags to restrict method that should be called by name</param>
        /// <param name="paramTypes">types of parameters for the method that should be called</param>
        /// <param name="parameters">parameters that should be passed to the method</param>
        public static void InvokeMethod(object obj, string methodName, BindingFlags bindingFlags, Type[] paramTypes, object[] parameters)
        {
            // methodName, bindingFlags and, when given, paramTypes select the method. An unknown
            // name gives null, so the Invoke below throws
            // NullReferenceException.
            var methodInfo = paramTypes == null
                ? obj.GetType().GetMethod(methodName, bindingFlags)
                : obj.GetType().GetMethod(methodName, bindingFlags, null, paramTypes, null);
            methodInfo.Invoke(obj, bindingFlags, null, parameters, null);
        }

        /// <summary>
        /// Create an instance of type named typeName using constructor ctorName from given assembly.
        /// </summary>
        /// <param name="assembly">assembly that contains type with name typeName</param>
        /// <param name="typeName">type from which an instance should be created</param>
        /// <param name="bindingFlags">flags to restrict constructor to call when creating instance of typeName</param>
        /// <param name="ctorParamTypes">types of parameters for constructor to call when creating instance of typeName</param>
        /// <param name="ctorParams">parameters to pass to the constructor when creating instance of typeName</param>
        /// <returns>returns an instance of typeName created using constructor ctorName</returns>
        public static object CreateInstance(Assembly assembly, string typeName, BindingFlags bindingFlags, Type[] ctorParamTypes, object[] ctorParams)
        {
            // A type name the assembly does not contain gives null here. A constructor that does
            // not match bindingFlags and ctorParamTypes also gives null. Either case surfaces as a
            // NullReferenceException on the following lines.
            var type = assembly.GetType(typeName);
            var ctorInfo = type.GetConstructor(bindingFlags, null, ctorParamTypes, null);
            return ctorInfo.Invoke(ctorParams);
        }

        /// <summary>
        /// This function retrieves linker timestamp that resides in the PE file header section.
        /// See also http://www.codeproject.com/Tips/623553/How-to-read-Csharp-assembly-linker-timestamp-at-run
        /// </summary>
        /// <param name="assembly">assembly from which an version string is created</param>
        /// <returns>timestamp of assembly</returns>
		public static DateTime RetrieveLinkerTimestamp(Assembly assembly)
        {
            string filePath = assembly.Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            // Only the first 2048 bytes are read. The PE header offset stored at byte 60 plus 8
            // must therefore fall inside this buffer, otherwise ToInt32 throws.
            var b = new byte[2048];
            Stream s = null;

            try
            {
                // An assembly loaded from memory has an empty Location, so opening the file fails
                // and the exception propagates to the caller.
                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            // Byte 60 holds the offset of the PE header. The linker timestamp lies 8 bytes past
            // it, as seconds since 1970-01-01 UTC.
            int i = BitConverter.ToInt32(b, c_PeHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddSeconds(secondsSince1970);
            // The result is converted to local time, so the same assembly reports different values
            // on machines in different time zones.
            dt = dt.ToLocalTime();

            return dt;
        }
    }
}
