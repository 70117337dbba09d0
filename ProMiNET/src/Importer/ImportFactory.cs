namespace ProMiNET.Importer
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using ProMiNET.Logging;

    #endregion

    /// <summary>
    ///     Factory to handle file imports.
    /// </summary>
    public abstract class ImportFactory
    {
        #region Members

        /// <summary>
        /// The log importer set.
        /// </summary>
        protected List<IEventLogImportService> LogImporterSet;

        /// <summary>
        /// The model importer set.
        /// </summary>
        protected List<IProcessModelImportService> ModelImporterSet;

        /// <summary>
        /// The result importer set.
        /// </summary>
        protected List<IAnalysisResultImportService> ResultImporterSet;

        /// <summary>
        /// The currently active log importer.
        /// </summary>
        protected IEventLogImportService CurrentLogImporter;

        /// <summary>
        /// The currently active model importer.
        /// </summary>
        protected IProcessModelImportService CurrentModelImporter;

        /// <summary>
        /// The currently active result importer.
        /// </summary>
        protected IAnalysisResultImportService CurrentResultImporter;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportFactory"/> class.
        /// </summary>
        /// <param name="pAssembly">
        /// The assembly.
        /// </param>
        protected ImportFactory(Assembly pAssembly)
        {
            // The lists start empty, so an assembly without importers yields empty Feasible
            // sequences and no null lists.
            this.LogImporterSet = new List<IEventLogImportService>();
            this.ModelImporterSet = new List<IProcessModelImportService>();
            this.ResultImporterSet = new List<IAnalysisResultImportService>();

            // All types of the given assembly are scanned. A type implementing more than one
            // importer interface is instantiated once per interface, giving distinct objects in
            // each list.
            foreach (Type type in pAssembly.GetTypes())
            {
                if (type.FullName != null)
                {
                    foreach (Type iface in type.GetInterfaces())
                    {
                        if (iface == typeof(IEventLogImportService))
                        {
                            // The implementing type must be concrete with a public parameterless
                            // constructor, or Activator.CreateInstance throws and construction of
                            // the factory fails.
                            object instance = Activator.CreateInstance(type);
                            this.LogImporterSet.Add((IEventLogImportService)instance);
                        }

                        if (iface == typeof(IProcessModelImportService))
                        {
                            object instance = Activator.CreateInstance(type);
                            this.ModelImporterSet.Add((IProcessModelImportService)instance);
                        }

                        if (iface == typeof(IAnalysisResultImportService))
                        {
                            object instance = Activator.CreateInstance(type);
                            this.ResultImporterSet.Add((IAnalysisResultImportService)instance);
                        }
                    }
                }
            }

            // The first importer in GetTypes order becomes active. If none exists the current
            // importer stays null, and the LogImporter property returns null.
            if (this.LogImporterSet.Count > 0)
            {
                this.CurrentLogImporter = this.LogImporterSet[0];
            }

            if (this.ModelImporterSet.Count > 0)
            {
                this.CurrentModelImporter = this.ModelImporterSet[0];
            }

            if (this.ResultImporterSet.Count > 0)
            {
                this.CurrentResultImporter = this.ResultImporterSet[0];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the currently active LogImporter.
        /// </summary>
        public virtual IEventLogImportService LogImporter
        {
            get
            {
                // This is null when no log importer was discovered.
                return this.CurrentLogImporter;
            }
        }

        /// <summary>
        /// Gets the currently active ModelImporter.
        /// </summary>
        public virtual IProcessModelImportService ModelImporter
        {
            get
            {
                return this.CurrentModelImporter;
            }
        }

        /// <summary>
        /// Gets the currently active ResultImporter.
        /// </summary>
        public virtual IAnalysisResultImportService ResultImporter
        {
            get
            {
                return this.CurrentResultImporter;
            }
        }

        /// <summary>
        /// Gets the feasible log importer.
        /// </summary>
        public virtual IEnumerable<IInformation> FeasibleLogImporter
        {
            get
            {
                // A new copy is made per call, so the internal set cannot be changed through it,
                // though the importer objects are shared.
                List<IInformation> set = new List<IInformation>();
                set.AddRange(this.LogImporterSet);
                return set;
            }
        }

        /// <summary>
        /// Gets the feasible model importer.
        /// </summary>
        public virtual IEnumerable<IInformation> FeasibleModelImporter
        {
            get
            {
                List<IInformation> set = new List<IInformation>();
                set.AddRange(this.ModelImporterSet);
                return set;
            }
        }

        /// <summary>
        /// Gets the feasible result importer.
        /// </summary>
        public virtual IEnumerable<IInformation> FeasibleResultImporter
        {
            get
            {
                List<IInformation> set = new List<IInformation>();
                set.AddRange(this.ResultImporterSet);
                return set;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Changes the log importer.
        /// </summary>
        /// <param name="pNewLogImporter">
        /// The new log importer.
        /// </param>
        /// <returns>
        /// True, if the log importer could be changed, false otherwise.
        /// </returns>
        public virtual bool ChangeLogImporter(IInformation pNewLogImporter)
        {
            // An importer is chosen by equal Name and Description, not by reference; if two
            // importers have identical texts, the first one is used. Equals is called on the
            // registered importer's Name and Description, so these must not be null.
            IEventLogImportService importer =
                this.LogImporterSet.Where(
                    importerService =>
                    importerService.Name.Equals(pNewLogImporter.Name) && importerService.Description.Equals(pNewLogImporter.Description))
                    .FirstOrDefault();

            // If nothing matches, the active log importer is kept and false is returned.
            if (importer == null)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    string.Format(
                        "No event log importer with name '{0}' and description '{1}' was found in FileImportFactory!",
                        pNewLogImporter.Name,
                        pNewLogImporter.Description));
                return false;
            }

            this.CurrentLogImporter = importer;
            return true;
        }

        /// <summary>
        /// Changes the model importer.
        /// </summary>
        /// <param name="pNewModelImporter">
        /// The new model importer.
        /// </param>
        /// <returns>
        /// True, if the model importer could be changed, false otherwise.
        /// </returns>
        public virtual bool ChangeModelImporter(IInformation pNewModelImporter)
        {
            // Selection follows the same Name and Description rule, with the first match winning.
            IProcessModelImportService importer =
                this.ModelImporterSet.Where(
                    importerService =>
                    importerService.Name.Equals(pNewModelImporter.Name) && importerService.Description.Equals(pNewModelImporter.Description))
                    .FirstOrDefault();

            // The active model importer is unchanged when no match exists.
            if (importer == null)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    string.Format(
                        "No process model importer with name '{0}' and description '{1}' was found in FileImportFactory!",
                        pNewModelImporter.Name,
                        pNewModelImporter.Description));
                return false;
            }

            this.CurrentModelImporter = importer;
            return true;
        }

        /// <summary>
        /// Changes the result importer.
        /// </summary>
        /// <param name="pNewResultImporter">
        /// The new result importer.
        /// </param>
        /// <returns>
        /// True, if the result importer could be changed, false otherwise.
        /// </returns>
        public virtual bool ChangeResultImporter(IInformation pNewResultImporter)
        {
            // Selection follows the same Name and Description rule, with the first match winning.
            IAnalysisResultImportService importer =
                this.ResultImporterSet.Where(
                    importerService =>
                    importerService.Name.Equals(pNewResultImporter.Name) && importerService.Description.Equals(pNewResultImporter.Description))
                    .FirstOrDefault();

            // The active result importer is unchanged when no match exists.
            if (importer == null)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    string.Format(
                        "No analysis result importer with name '{0}' and description '{1}' was found in FileImportFactory!",
                        pNewResultImporter.Name,
                        pNewResultImporter.Description));
                return false;
            }

            this.CurrentResultImporter = importer;
            return true;
        }

        #endregion
    }
}
