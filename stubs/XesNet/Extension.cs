// Stands in for the XesNet library (XES extensions): only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace XesNet.Extension
{
    /// <summary>
    /// A XES extension, identified by its URI.
    /// </summary>
    public class XExtension
    {
        public XExtension(string pName, string pPrefix, Uri pUri)
        {
            Name = pName;
            Prefix = pPrefix;
            Uri = pUri;
        }

        public string Name { get; private set; }
        public string Prefix { get; private set; }
        public Uri Uri { get; private set; }

        public override bool Equals(object pOther)
        {
            var lOther = pOther as XExtension;
            return lOther != null && lOther.Uri == Uri;
        }

        public override int GetHashCode()
        {
            return Uri.GetHashCode();
        }
    }

    /// <summary>
    /// Knows the standard XES extensions; an unknown URI is registered under its file name and is
    /// never downloaded.
    /// </summary>
    public sealed class XExtensionManager
    {
        private static readonly XExtensionManager sInstance = new XExtensionManager();
        private readonly Dictionary<Uri, XExtension> mExtensions = new Dictionary<Uri, XExtension>();

        private XExtensionManager()
        {
            foreach (string lName in new[] { "Concept", "Time", "Lifecycle", "Organizational", "Semantic", "Identity", "Cost", "Micro" })
            {
                string lPrefix = lName == "Organizational" ? "org" : lName.ToLowerInvariant();
                GetByUri(new Uri("http://www.xes-standard.org/" + lPrefix + ".xesext"), lName, lPrefix);
            }
        }

        public static XExtensionManager Instance
        {
            get { return sInstance; }
        }

        public XExtension GetByUri(Uri pUri)
        {
            string lFileName = Path.GetFileNameWithoutExtension(pUri.AbsolutePath);
            return GetByUri(pUri, lFileName, lFileName);
        }

        /// <summary>
        /// Null when no known extension has this prefix.
        /// </summary>
        public XExtension GetByPrefix(string pPrefix)
        {
            return mExtensions.Values.FirstOrDefault(pExtension => pExtension.Prefix == pPrefix);
        }

        private XExtension GetByUri(Uri pUri, string pName, string pPrefix)
        {
            XExtension lExtension;
            if (!mExtensions.TryGetValue(pUri, out lExtension))
            {
                lExtension = new XExtension(pName, pPrefix, pUri);
                mExtensions.Add(pUri, lExtension);
            }
            return lExtension;
        }
    }
}
