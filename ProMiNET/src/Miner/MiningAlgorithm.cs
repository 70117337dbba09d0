using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ProMiNET.Logging;
using ProMiNET.WorkflowAssistance;
using XesNet.Model;
using XesNet.Model.Impl;

namespace ProMiNET.Miner
{
    /// <summary>
    /// This class describes a process mining algorithm. Inherit from it and wrap your algorithm in a dll to make it available to 
    /// Prom.NET.
    /// Every algorithm has to have a default constructor!
    /// </summary>
    public abstract class MiningAlgorithm : IInformation
    {
        /// <summary>
        /// Holds the rules to perform the algorithm
        /// </summary>
        protected List<Rule> Rules;

        /// <summary>
        /// A brief description of the algorithm
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// The name of the algorithm.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Indicates whether the algorithm can analyze the semantical correctness of the given event log e.g. an algorithm that uses a 'name' attribute to analyze the log can check if the attribute 'name' is present in the given log
        /// </summary>
        /// <param name="pEventLog">the event log to check</param>
        /// <returns>true if the semantics are satisfiable</returns>
        protected abstract bool CheckLogSemantical(IXLog pEventLog);

        /// <summary>
        /// Indicates whether the algorithm can analyze the semantical correctness of the given process model e.g. an algorithm that uses one END node to analyze the process model can check if a END node exists
        /// </summary>
        /// <param name="pProcessModel">the process model to check</param>
        /// <returns>true if the semantics are satisfiable</returns>
        protected abstract bool CheckModelSemantical(IProcessModel pProcessModel);

        /// <summary>
        /// call this method after the algorithm execution to clear and reset all variables
        /// </summary>
        protected abstract void CleanUp();

        /// <summary>
        /// Executes the mining algorithm.<br />
        /// See that all parameters are set. If ToolConfigure is ToolConfigureType.Auto then the .net default value will be used for double and integer variables.
        /// </summary>
        /// <param name="pEventLog">the event log to analyse</param>
        /// <param name="pProcessModel">an optional process model used inside the algo</param>
        /// <returns>the process models with the estimated states for the given log</returns>
        protected abstract IProcessModel ExecuteAlgorithm(IXLog pEventLog, IProcessModel pProcessModel);

        /// <summary>
        /// Instantiates a new analysis result object to match the requirements of the given algorithm
        /// </summary>
        /// <param name="pEventLog">the event log</param>
        /// <param name="pProcessModel">the new process model</param>
        /// <returns>an analysis result object or null if no analysis result is defined for the given parameters</returns>
        protected abstract AnalysisResult InstantiateAnalysisResult(IXLog pEventLog, IProcessModel pProcessModel);

        /// <summary>
        /// Configures the algorithm parameter to support automatic and manual parameter configuration<br />
        /// This method should provide the following functionalities: <br />
        /// 1) it should register a event that launches after changes in the configuration <br />
        /// 2) if the tool configuration is set to auto it should set intelligent system values for all parameters 
        /// </summary>
        /// <param name="pSurroundingControl">the control containing all tool configuration child controls</param>
        protected abstract void ConfigureAlgorithmParameter(ContentControl pSurroundingControl);

        /// <summary>
        /// Gets the rules on which this algorithm depends
        /// </summary>
        internal IEnumerable<Rule> AlgorithmRules
        {
            // This returns the live list, not a copy. The factory reads it once, right after
            // construction. Rules a subclass adds in its own constructor are picked up, but rules
            // added later are not.
            get { return Rules; }
        }

        /// <summary>
        /// The factory creates algorithms with Activator.CreateInstance, so each concrete subclass
        /// needs a public parameterless constructor.
        /// </summary>
        protected MiningAlgorithm()
        {
            // This list exists before any subclass constructor body runs, so subclasses can add
            // their rules to it there.
            Rules = new List<Rule>();
        }

        /// <summary>
        /// Executes the mining algorithm.<br />
        /// The log and the model are checked before execution and the algorithm parameters are configured.
        /// </summary>
        /// <param name="pEventLog">the event log to analyse</param>
        /// <param name="pProcessModel">an optional process model used inside the algo</param>
        /// <param name="pSurroundingControl">the control containing all tool configuration child controls</param>
        /// <returns>the process models with the estimated states for the given log</returns>
        public AnalysisResult ExecuteMining(IXLog pEventLog, IProcessModel pProcessModel, ContentControl pSurroundingControl)
        {
            // The syntactic checks run before the semantic ones so that overrides of
            // CheckLogSemantical and CheckModelSemantical get non-null inputs with Attributes
            // filled in. A null log or required collection throws from these checks; the model is
            // optional and checked only when given. An empty log or a model without nodes only
            // returns false, and this method then returns null.
            if (!CheckLogSyntactical(pEventLog))
            {
                LogUtils.Log(LogLevel.Error,
                    String.Format("The given event log has to be syntactical correct to execute the '{0}' algorithm!", Name));
                return null;
            }

            // A given model is checked like the log: it must contain at least one node, or no
            // result is produced.
            if (pProcessModel != null && !CheckModelSyntactical(pProcessModel))
            {
                LogUtils.Log(LogLevel.Error,
                    String.Format("The given process model has to be syntactical correct to execute the '{0}' algorithm!", Name));
                return null;
            }

            if (!CheckLogSemantical(pEventLog))
            {
                LogUtils.Log(LogLevel.Error,
                    String.Format("The given event log has to be semantical correct to execute the '{0}' algorithm!", Name));
                return null;
            }

            if (pProcessModel != null && !CheckModelSemantical(pProcessModel))
            {
                LogUtils.Log(LogLevel.Error,
                    String.Format("The given process model has to be semantical correct to execute the '{0}' algorithm!", Name));
                return null;
            }

            // Parameters are configured only once every check has passed, so a rejected input
            // never reaches ConfigureAlgorithmParameter.
            ConfigureAlgorithmParameter(pSurroundingControl);
            AnalysisResult res = InstantiateAnalysisResult(pEventLog, pProcessModel);
            // A null result is how a subclass says it has no result type for these inputs. In that
            // case the algorithm is not run at all.
            if (res == null)
            {
                LogUtils.Log(LogLevel.Error, "The instantiation of the analysis result failed!");
                return null;
            }

            // CleanUp runs only when ExecuteAlgorithm returns normally. If it throws, the
            // exception reaches the caller and CleanUp is skipped.
            res.ResultModel = ExecuteAlgorithm(pEventLog, pProcessModel);

            // This is called after the result model is stored in res. CleanUp may reset fields,
            // but clearing the contents of the returned model would empty the result.
            CleanUp();

            return res;
        }

        /// <summary>
        /// Checks whether the given event log is syntactical correct. This means whether all properties are set and are not null<br />
        ///  To simplify this check all null references in attributes will be set as empty attribute map 
        /// </summary>
        /// <param name="pEventLog">the event log to check</param>
        /// <returns>true if syntax ok</returns>
        protected virtual bool CheckLogSyntactical(IXLog pEventLog)
        {
            // Missing parts throw ArgumentNullException, while an empty log is a normal rejection
            // that only returns false. Overrides should keep this split, since ExecuteMining
            // relies on it.
            if (pEventLog == null)
            {
                var ex = new ArgumentNullException("pEventLog", "The given event log is null.");
                LogUtils.Log(LogLevel.Error, String.Format("The given event log cannot be null to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }

            if (pEventLog.Count == 0)
            {
                // The exception is only built to carry details into the log entry; it is never
                // thrown.
                var ex = new ArgumentException("The given event log has no traces!", "pEventLog");
                LogUtils.Log(LogLevel.Warn, String.Format("The given event log cannot be empty to execute the '{0}' algorithm!", Name), ex);
                return false;
            }

            // Unlike the other collections, missing Attributes are repaired rather than rejected,
            // which changes the caller's log object.
            if (pEventLog.Attributes == null)
            {
                pEventLog.Attributes = new XAttributeDictionary();
            }

            if (pEventLog.Classifiers == null)
            {
                var ex = new ArgumentNullException("pEventLog", "The Classifiers of the given event log are null.");
                LogUtils.Log(LogLevel.Error, String.Format("The Classifiers of the given event log must be instantiated to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }

            if (pEventLog.Extensions == null)
            {
                var ex = new ArgumentNullException("pEventLog", "The Extensions of the given event log are null.");
                LogUtils.Log(LogLevel.Error, String.Format("The Extensions of the given event log must be instantiated to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }

            if (pEventLog.GlobalEventAttributes == null)
            {
                var ex = new ArgumentNullException("pEventLog", "The GlobalEventAttributes of the given event log are null.");
                LogUtils.Log(LogLevel.Error, String.Format("The GlobalEventAttributes of the given event log must be instantiated to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }

            if (pEventLog.GlobalTraceAttributes == null)
            {
                var ex = new ArgumentNullException("pEventLog", "The GlobalTraceAttributes of the given event log are null.");
                LogUtils.Log(LogLevel.Error, String.Format("The GlobalTraceAttributes of the given event log must be instantiated to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }
            
            return true;
        }
        
        /// <summary>
        /// Checks whether the given process model is syntactical correct. This means whether all properties are set and are not null<br />
        /// </summary>
        /// <param name="pProcessModel">the model to check</param>
        /// <returns>true if syntax ok</returns>
        protected virtual bool CheckModelSyntactical(IProcessModel pProcessModel)
        {
            if (pProcessModel == null)
            {
                var ex = new ArgumentNullException("pProcessModel", "The given process model is null.");
                LogUtils.Log(LogLevel.Error, String.Format("The given process model cannot be null to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }

            // As with an empty log, a model without nodes fails the check without an exception.
            if (pProcessModel.Count == 0)
            {
                var ex = new ArgumentException("The given process model has got no nodes!", "pProcessModel");
                LogUtils.Log(LogLevel.Warn, String.Format("The given process model should contain some nodes to execute the '{0}' algorithm!", Name), ex);
                return false;
            }

            if (pProcessModel.Classifiers == null)
            {
                var ex = new ArgumentNullException("pProcessModel", "The Classifiers of the given process model are null.");
                LogUtils.Log(LogLevel.Error, String.Format("The Classifiers of the given process model must be instantiated to execute the '{0}' algorithm!", Name), ex);
                throw ex;
            }


            // For Description, Processor and Title, null throws, but an empty string only logs a
            // warning and still passes.
            if (String.IsNullOrEmpty(pProcessModel.Description))
            {
                if (pProcessModel.Description == null)
                {
                    var ex = new ArgumentNullException("pProcessModel", "The Description of the given process model is null.");
                    LogUtils.Log(LogLevel.Error, "The Description of a process model should always be set!", ex);
                    throw ex;                    
                }

                LogUtils.Log(LogLevel.Warn, "The Description of a process model should always be set!");
            }

            if (String.IsNullOrEmpty(pProcessModel.Processor))
            {
                if (pProcessModel.Processor == null)
                {
                    var ex = new ArgumentNullException("pProcessModel", "The Processor of the given process model is null.");
                    LogUtils.Log(LogLevel.Error, "The Processor of a process model should always be set!", ex);
                    throw ex;
                }

                LogUtils.Log(LogLevel.Warn, "The Processor of a process model should always be set!");
            }


            if (String.IsNullOrEmpty(pProcessModel.Title))
            {
                if (pProcessModel.Title == null)
                {
                    var ex = new ArgumentNullException("pProcessModel", "The Title of the given process model is null.");
                    LogUtils.Log(LogLevel.Error, "The Title of a process model should always be set!", ex);
                    throw ex;
                }

                LogUtils.Log(LogLevel.Warn, "The Title of a process model should always be set!");
            }

            return true;
        }
    }
}
