/*
 * Builds, once per process, a table from importer name to the rule set that recommends that
 * importer in a workflow. The private constructor fills the table for a log file importer and a
 * process model importer, and the static Instance hands out that single object. Each importer gets
 * two rules that share one RuleDetails: one with a null step list, for when no crucial step has
 * been done, and one whose step list holds a single step of the other importer's result type.
 * GetImporterRules then looks rules up by the Name of the given information.
 */
namespace FileEventLogImporter.Utils
{
    using System.Collections.Generic;
    using ProMiNET;
    using ProMiNET.WorkflowAssistance;
    using XesNet.Model;

    internal class ImporterRuleGenerator
    {
        /// <summary>
        /// Keyed by importer Name; Dictionary.Add throws on a duplicate key, so two importers with
        /// the same Name would fail construction.
        /// </summary>
        private readonly Dictionary<string, RuleSet> mServiceRuleDict;

        private ImporterRuleGenerator()
        {
            // The dictionary must exist before CreateRules, because both rule builders add to it.
            this.mServiceRuleDict = new Dictionary<string, RuleSet>();
            this.CreateRules();
        }

        /// <summary>
        /// Built during type initialization, so an exception here surfaces as a
        /// TypeInitializationException on first access to Instance.
        /// </summary>
        private static readonly ImporterRuleGenerator _instance = new ImporterRuleGenerator();

        /// <summary>
        /// Gets the only instance
        /// </summary>
        internal static ImporterRuleGenerator Instance
        {
            get
            {
                return _instance;
            }
        }

        private void CreateRules()
        {
            this.CreateRulesForFileLogImp();
            this.CreateRulesForModelImp();
        }

        private void CreateRulesForModelImp()
        {
            var modelImp = new ProcessModelImporterMock();

            //1. No crucial step has been done
            var step11 = new WorkflowStep(WorkflowStepType.Normal, typeof(IProcessModel), modelImp)
                             {
                                 Name =
                                     modelImp.Name
                                     + " (if you want to execute a conformance checking or an enhancemet)",
                                 Description =
                                     "If you want to execute a conformance checking or an enhancemet, \nyou should load a process model also."
                             };
            RuleDetails ruleDetails = new RuleDetails(
                new List<WorkflowStep>() { step11 });
            // This rule passes null as its step list.
            var ruleList = new List<Rule>()
                               {
                                   new Rule(null, modelImp, ruleDetails)
                               };

            // A step typed IXLog with no service attached, used as the condition of the second
            // rule.
            var step12 = new WorkflowStep(WorkflowStepType.Normal, typeof(IXLog));
            ruleList.Add(new Rule(new List<WorkflowStep>(){ step12 }, modelImp, ruleDetails));

            this.mServiceRuleDict.Add(modelImp.Name, new RuleSet(ruleList));
        }

        private void CreateRulesForFileLogImp()
        {
            var logImp = new LogFileImporter();

            //1. No crucial step has been done
            var details = new List<WorkflowStep>();

            var importLog = new WorkflowStep(WorkflowStepType.Normal, typeof(IXLog), logImp)
                              {
                                  Name = logImp.Name + " (an event log should be imported)",
                                  Description =
                                      "With no crucial steps done it's recommended to import an event log as the initial step."
                              };
            details.Add(importLog);

            RuleDetails ruleDetails = new RuleDetails(details);
            var ruleList = new List<Rule> { new Rule(null, logImp, ruleDetails) };

            // Mirrors the model importer: a prior IProcessModel step leads to the same
            // recommendation as the null rule.
            var step12 = new WorkflowStep(WorkflowStepType.Normal, typeof(IProcessModel));
            ruleList.Add(new Rule(new List<WorkflowStep>() { step12 }, logImp, ruleDetails));

            this.mServiceRuleDict.Add(logImp.Name, new RuleSet(ruleList));
        }

        internal RuleSet GetImporterRules(IInformation pServiceInformation)
        {
            // Matching is by the Name string only, with the dictionary's default case-sensitive
            // comparison.
            if (this.mServiceRuleDict.ContainsKey(pServiceInformation.Name))
            {
                return this.mServiceRuleDict[pServiceInformation.Name];
            }

            // Unknown names get a fresh empty RuleSet rather than null, while known names return
            // the same shared instance.
            return new RuleSet(new List<Rule>());
        }
    }
}
