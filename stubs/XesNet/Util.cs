// Stands in for the XesNet library (runtime helpers): only the members this project calls.
using System;
using System.IO;

namespace XesNet.Util
{
    public static class XRuntimeUtils
    {
        /// <summary>
        /// The per-user XesNet folder, without a trailing separator; callers create their
        /// subfolders in it.
        /// </summary>
        public static string GetSupportFolderPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "XesNet");
        }
    }
}
