namespace ProMiNET.Exporter
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using ProMiNET.Logging;

    #endregion

    /// <summary>
    ///     Factory to handle file exports.
    /// </summary>
    public abstract class ExportFactory
    {
        #region Members

        /// <summary>
        /// The log exporter set.
        /// </summary>
        protected List<IEventLogExportService> LogExporterSet;

        /// <summary>
        /// The model exporter set.
        /// </summary>
        protected List<IProcessModelExportService> ModelExporterSet;

        /// <summary>
        /// The result exporter set.
        /// </summary>
        protected List<IAnalysisResultExportService> ResultExporterSet;

        /// <summary>
        /// The currently active log exporter.
        /// </summary>
        protected IEventLogExportService CurrentLogExporter;

        /// <summary>
        /// The currently active model exporter.
        /// </summary>
        protected IProcessModelExportService CurrentModelExporter;

        /// <summary>
        /// The currently active result exporter.
        /// </summary>
        protected IAnalysisResultExportService CurrentResultExporter;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportFactory"/> class.
        /// </summary>
        /// <param name="pAssembly">
        /// The assembly.
        /// </param>
        protected ExportFactory(Assembly pAssembly)
        {
            // The lists are created before the scan so that they are empty rather than null when
            // the assembly defines no matching type. The Feasible properties and Change methods
            // depend on this.
            this.LogExporterSet = new List<IEventLogExportService>();
            this.ModelExporterSet = new List<IProcessModelExportService>();
            this.ResultExporterSet = new List<IAnalysisResultExportService>();

            // Every type the given assembly defines is inspected. A type implementing several
            // exporter interfaces gets a separate instance per interface, so the lists never share
            // an object.
            foreach (Type type in pAssembly.GetTypes())
            {
                // A type whose FullName is null is never inspected or instantiated.
                if (type.FullName != null)
                {
                    foreach (Type iface in type.GetInterfaces())
                    {
                        if (iface == typeof(IEventLogExportService))
                        {
                            // Each matching type must be concrete and have a public parameterless
                            // constructor. Otherwise Activator.CreateInstance throws, and the
                            // whole factory constructor fails.
                            object instance = Activator.CreateInstance(type);
                            this.LogExporterSet.Add((IEventLogExportService)instance);
                        }

                        if (iface == typeof(IProcessModelExportService))
                        {
                            object instance = Activator.CreateInstance(type);
                            this.ModelExporterSet.Add((IProcessModelExportService)instance);
                        }

                        if (iface == typeof(IAnalysisResultExportService))
                        {
                            object instance = Activator.CreateInstance(type);
                            this.ResultExporterSet.Add((IAnalysisResultExportService)instance);
                        }
                    }
                }
            }

            // The first exporter found in GetTypes order becomes active. With none found, the
            // current exporter stays null and the LogExporter property returns null.
            if (this.LogExporterSet.Count > 0)
            {
                this.CurrentLogExporter = this.LogExporterSet[0];
            }

            if (this.ModelExporterSet.Count > 0)
            {
                this.CurrentModelExporter = this.ModelExporterSet[0];
            }

            if (this.ResultExporterSet.Count > 0)
            {
                this.CurrentResultExporter = this.ResultExporterSet[0];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the feasible log exporter.
        /// </summary>
        public IEnumerable<IInformation> FeasibleLogExporter
        {
            get
            {
                // A new list is built on each call, so callers cannot add to or remove from the
                // internal set. The items are the same instances the factory holds.
                List<IInformation> set = new List<IInformation>();
                set.AddRange(this.LogExporterSet);
                return set;
            }
        }

        /// <summary>
        /// Gets the feasible model exporter.
        /// </summary>
        public IEnumerable<IInformation> FeasibleModelExporter
        {
            get
            {
                List<IInformation> set = new List<IInformation>();
                set.AddRange(this.ModelExporterSet);
                return set;
            }
        }

        /// <summary>
        /// Gets the feasible result exporter.
        /// </summary>
        public IEnumerable<IInformation> FeasibleResultExporter
        {
            get
            {
                List<IInformation> set = new List<IInformation>();
                set.AddRange(this.ResultExporterSet);
                return set;
            }
        }
        
        /// <summary>
        /// Gets the currently active LogExporter.
        /// </summary>
        public IEventLogExportService LogExporter
        {
            get
            {
                // This is null when the assembly held no log exporter.
                return this.CurrentLogExporter;
            }
        }
        
        /// <summary>
        /// Gets the currently active ModelExporter.
        /// </summary>
        public IProcessModelExportService ModelExporter
        {
            get
            {
                return this.CurrentModelExporter;
            }
        }
        
        /// <summary>
        /// Gets the currently active ResultExporter.
        /// </summary>
        public IAnalysisResultExportService ResultExporter
        {
            get
            {
                return this.CurrentResultExporter;
            }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Changes the log exporter.
        /// </summary>
        /// <param name="pNewLogExporter">
        /// The new log exporter.
        /// </param>
        /// <returns>
        /// True, if the log exporter could be changed, false otherwise.
        /// </returns>
        public virtual bool ChangeLogExporter(IInformation pNewLogExporter)
        {
            // Matching is by equal Name and Description, not by reference, so any IInformation
            // carrying the same texts selects the registered instance. If two exporters share both
            // texts, the first in the list wins. Equals is called on the registered exporter's
            // Name and Description, so both must be non-null.
            IEventLogExportService exporter =
                this.LogExporterSet.Where(
                    candidate =>
                    candidate.Name.Equals(pNewLogExporter.Name) && candidate.Description.Equals(pNewLogExporter.Description))
                    .FirstOrDefault();

            // When nothing matches, the active exporter stays as it was and the caller gets false.
            if (exporter == null)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    string.Format(
                        "No analysis result exporter with name '{0}' and description '{1}' was found in FileImportFactory!",
                        pNewLogExporter.Name,
                        pNewLogExporter.Description));
                return false;
            }

            this.CurrentLogExporter = exporter;
            return true;
        }

        /// <summary>
        /// Changes the model exporter.
        /// </summary>
        /// <param name="pNewModelExporter">
        /// The new model exporter.
        /// </param>
        /// <returns>
        /// True, if the model exporter could be changed, false otherwise.
        /// </returns>
        public virtual bool ChangeModelExporter(IInformation pNewModelExporter)
        {
            // Selection works as for log exporters: equal Name and Description, first match wins,
            // and the registered exporter's texts must be non-null.
            IProcessModelExportService exporter =
                this.ModelExporterSet.Where(
                    candidate =>
                    candidate.Name.Equals(pNewModelExporter.Name) && candidate.Description.Equals(pNewModelExporter.Description))
                    .FirstOrDefault();

            // With no match the active model exporter is left unchanged.
            if (exporter == null)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    string.Format(
                        "No analysis result exporter with name '{0}' and description '{1}' was found in FileImportFactory!",
                        pNewModelExporter.Name,
                        pNewModelExporter.Description));
                return false;
            }

            this.CurrentModelExporter = exporter;
            return true;
        }

        /// <summary>
        /// Changes the result exporter.
        /// </summary>
        /// <param name="pNewResultExporter">
        /// The new result exporter.
        /// </param>
        /// <returns>
        /// True, if the result exporter could be changed, false otherwise.
        /// </returns>
        public virtual bool ChangeResultExporter(IInformation pNewResultExporter)
        {
            // Selection works as for log exporters: equal Name and Description, first match wins.
            IAnalysisResultExportService exporter =
                this.ResultExporterSet.Where(
                    candidate =>
                    candidate.Name.Equals(pNewResultExporter.Name) && candidate.Description.Equals(pNewResultExporter.Description))
                    .FirstOrDefault();

            // With no match the active result exporter is left unchanged.
            if (exporter == null)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    string.Format(
                        "No analysis result exporter with name '{0}' and description '{1}' was found in FileImportFactory!",
                        pNewResultExporter.Name,
                        pNewResultExporter.Description));
                return false;
            }

            this.CurrentResultExporter = exporter;
            return true;
        }

        #endregion
    }
}
