/*
 * A MEF part catalog built from every .dll file under a directory and its subdirectories. Each
 * file is loaded as its own AssemblyCatalog. Assemblies with no parts are left out. A file that
 * fails to load is logged and skipped, so the remaining files still load. Parts exposes the
 * combined parts of all kept assemblies.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using log4net;

namespace PMCubeExplorer.Commons
{
    public class SafeDirectoryCatalog : ComposablePartCatalog
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(SafeDirectoryCatalog));
        private AggregateCatalog _AggregateCatalog = new AggregateCatalog();

        public SafeDirectoryCatalog(String pluginDir)
        {
            DirectoryInfo di = new DirectoryInfo(pluginDir);

            // Enumeration runs in the foreach, outside the per-file try, so directory errors
            // propagate to the caller instead of being logged.
            IEnumerable<FileInfo> files = di.EnumerateFiles("*.dll", SearchOption.AllDirectories);

            foreach (FileInfo file in files)
            {
                try
                {
                    AssemblyCatalog catalog = new AssemblyCatalog(file.FullName);
                    if (catalog.Parts.Count() > 0)
                    {
                        _AggregateCatalog.Catalogs.Add(catalog);
                    }

                }
                catch (Exception e)
                {
                    if (_Logger.IsErrorEnabled)
                    {
                        _Logger.ErrorFormat("loading assymbly failed: {0}", file.FullName);
                    }

                    if (_Logger.IsErrorEnabled)
                    {
                        _Logger.Error(e);
                    }
                }
            }
        }

        /// <summary>
        /// The parts come from the aggregate, so they are the union of all assemblies kept by the
        /// constructor.
        /// </summary>
        public override IQueryable<ComposablePartDefinition> Parts { get { return _AggregateCatalog.Parts; } }
    }
}
