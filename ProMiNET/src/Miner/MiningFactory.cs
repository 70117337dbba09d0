using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProMiNET.Logging;
using ProMiNET.WorkflowAssistance;

namespace ProMiNET.Miner
{
    /// <summary>
    /// This class provides the main features of the ProMiNET.Miner library. A class inheriting from this class should be instantiated in Prom.NET
    /// </summary>
    public abstract class MiningFactory : IRules
    {
        /// <summary>
        /// Holds all available mining algorithms found in the given assembly.
        /// </summary>
        protected List<MiningAlgorithm> MiningAlgorithms;

        /// <summary>
        /// Holds the current selected mining algorithm
        /// </summary>
        protected MiningAlgorithm CurrentMiningAlgorithm;

        /// <summary>
        /// Holds all instantiated rules
        /// </summary>
        protected List<Rule> AllRules;
        /// <summary>
        /// Gets all rules for the loaded mining algorithms
        /// </summary>
        public RuleSet Rules
        {
            // A new RuleSet is built on every access from the rules gathered in the constructor.
            get { return new RuleSet(AllRules); }
        }

        /// <summary>
        /// Returns the current set mining algorithm
        /// </summary>
        public MiningAlgorithm MiningAlgorithm
        {
            get { return CurrentMiningAlgorithm; }
        }

        /// <summary>
        /// Gets all feasible mining algorithms
        /// </summary>
        public IEnumerable<IInformation> FeasibleMiningAlgorithms
        {
            get
            {
                // This returns a new list each time, so callers cannot add algorithms to or remove
                // them from the factory.
                List<IInformation> res = new List<IInformation>();
                res.AddRange(MiningAlgorithms);
                return res;
            }
        }

        /// <summary>
        /// Should be called by a constructor for new MiningFactory instances to initialize the class.
        /// </summary>
        /// <param name="pAssembly">the assembly containing the classes of type MiningAlgorithm</param>
        protected MiningFactory(Assembly pAssembly)
        {
            AllRules = new List<Rule>();
            MiningAlgorithms = new List<MiningAlgorithm>();
            // Each matching type is created through its public parameterless constructor. If that
            // fails, the exception escapes this constructor and no factory is created.
            foreach (var myClass in pAssembly.GetTypes())
            {
                if (myClass.FullName != null && !myClass.IsAbstract && typeof(MiningAlgorithm).IsAssignableFrom(myClass))
                {
                    var instance = Activator.CreateInstance(myClass);
                    MiningAlgorithms.Add((MiningAlgorithm)instance);
                    AllRules.AddRange(((MiningAlgorithm)instance).AlgorithmRules);
                }
            }

            // The first algorithm in GetTypes order becomes the default. If none is found,
            // MiningAlgorithm stays null.
            if (MiningAlgorithms.Count > 0)
            {
                CurrentMiningAlgorithm = MiningAlgorithms[0];
            }
        }

        /// <summary>
        /// Changes the currently used mining algorithm
        /// </summary>
        /// <param name="pNewAlgorithm">the new algorithm to use</param>
        /// <returns>true if the new algorithm is accepted etc.</returns>
        public bool ChangeAlgorithm(IInformation pNewAlgorithm)
        {
            // Matching is by Name and Description with ordinal, case-sensitive comparison, not by
            // reference, so any IInformation with the same pair matches. With duplicates, the
            // first one discovered wins.
            MiningAlgorithm myAlgo = MiningAlgorithms.Where(algorithm => algorithm.Name.Equals(pNewAlgorithm.Name) && algorithm.Description.Equals(pNewAlgorithm.Description)).FirstOrDefault();
            if (myAlgo == null)
            {
                LogUtils.Log(LogLevel.Warn, String.Format("No analysis result exporter with name '{0}' and description '{1}' was found in FileImportFactory!", pNewAlgorithm.Name, pNewAlgorithm.Description));
                // The current algorithm stays unchanged when no match is found.
                return false;
            }

            this.CurrentMiningAlgorithm = myAlgo;
            return true;
        }
    }
}
