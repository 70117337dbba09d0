/*
 * Builds one shared factory that, while it is being constructed, collects the rules for every log,
 * model and result importer that the ImportFactory base exposes for this assembly. All rule
 * generation happens once, during that construction, and the Rules property then hands the
 * gathered list out as a rule set.
 */
using System.Collections.Generic;
using System.Reflection;
using FileEventLogImporter.Utils;
using ProMiNET.Importer;
using ProMiNET.WorkflowAssistance;

namespace FileEventLogImporter
{
    public class FileImporterFactory : ImportFactory, IRules
    {
        /// <summary>
        /// Created once, when the type is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly FileImporterFactory _instance = new FileImporterFactory();
        protected List<Rule> AllRules;

        private FileImporterFactory() : base(Assembly.GetExecutingAssembly())
        {
            AllRules = new List<Rule>();

            foreach (var importer in LogImporterSet)
            {
                AllRules.AddRange(ImporterRuleGenerator.Instance.GetImporterRules(importer));
            }

            foreach (var importer in ModelImporterSet)
            {
                AllRules.AddRange(ImporterRuleGenerator.Instance.GetImporterRules(importer));
            }

            foreach (var importer in ResultImporterSet)
            {
                AllRules.AddRange(ImporterRuleGenerator.Instance.GetImporterRules(importer));
            }
        }

        public static FileImporterFactory Instance
        {
            get { return _instance; }
        }

        public RuleSet Rules
        {
            get { return new RuleSet(AllRules); }
        }
    }
}
