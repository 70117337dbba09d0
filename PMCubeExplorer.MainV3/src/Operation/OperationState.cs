/*
 * Holds the results of a set of operations as two-dimensional grids, such as event logs, log
 * metrics, process models, consolidation flags, SQL text, key/value information and conformance
 * results, plus one classifier. It tells listeners whenever a whole member is replaced. Each
 * setter stores the new value and then calls OnPropertyChanged with the property's name, which
 * raises PropertyChanged. Writing into one cell of an existing array raises nothing, so observers
 * only learn of a change when the array is assigned back to the property.
 */
using System.ComponentModel;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel;
using System.Collections.Generic;

namespace PMCubeExplorer.MainV3.Operation
{
    /// <summary>
    /// The class fixes no grid sizes, and different grids may have different dimensions.
    /// </summary>
    public class OperationState : INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor sets nothing, so every member stays null until it is assigned, and
        /// readers must check for null before indexing.
        /// </summary>
        public OperationState()
        {
        }

        private PMCubeExplorer.DataSelection.EventLog[,] _OlapOperationState;

        public PMCubeExplorer.DataSelection.EventLog[,] OlapOperationState
        {
            get { return _OlapOperationState; }
            set
            {
                // The value is stored before the event is raised, so a handler that reads the
                // property sees the new array. There is no equality check, so assigning the same
                // reference or null still raises the event.
                _OlapOperationState = value;
                OnPropertyChanged("OlapOperationState");
            }
        }


        private PMCubeExplorer.DataSelection.EventLog[,] _EventLogOperationState;

        public PMCubeExplorer.DataSelection.EventLog[,] EventLogOperationState
        {
            get { return _EventLogOperationState; }
            set
            {
                _EventLogOperationState = value;
                OnPropertyChanged("EventLogOperationState");
            }
        }

        /// <summary>
        /// This is the one member that holds a single value rather than a grid.
        /// </summary>
        private IClassifier _ClassifierState;

        public IClassifier ClassifierState
        {
            get { return _ClassifierState; }
            set
            {
                _ClassifierState = value;
                OnPropertyChanged("ClassifierState");
            }
        }


        private LogMetrics[,] _LogAnalysisState;

        public LogMetrics[,] LogAnalysisState
        {
            get { return _LogAnalysisState; }
            set
            {
                _LogAnalysisState = value;
                OnPropertyChanged("LogAnalysisState");
            }
        }

        private LogMetrics[,] _SimpleEventLogOperationState;

        public LogMetrics[,] SimpleEventLogOperationState
        {
            get { return _SimpleEventLogOperationState; }
            set
            {
                _SimpleEventLogOperationState = value;
                OnPropertyChanged("SimpleEventLogOperationState");
            }
        }


        private IProcessModel[,] _ModelSynthesisState;

        public IProcessModel[,] ModelSynthesisState
        {
            get { return _ModelSynthesisState; }
            set
            {
                _ModelSynthesisState = value;
                OnPropertyChanged("ModelSynthesisState");
            }
        }

        private IProcessModel[,] _EnhancementState;

        public IProcessModel[,] EnhancementState
        {
            get { return _EnhancementState; }
            set
            {
                _EnhancementState = value;
                OnPropertyChanged("EnhancementState");
            }
        }

        private IProcessModel[,] _ProcessModelState;

        public IProcessModel[,] ProcessModelState
        {
            get { return _ProcessModelState; }
            set
            {
                _ProcessModelState = value;
                OnPropertyChanged("ProcessModelState");
            }
        }


        private bool[,] _ConsolidationState;

        public bool[,] ConsolidationState
        {
            get { return _ConsolidationState; }
            set
            {
                _ConsolidationState = value;
                OnPropertyChanged("ConsolidationState");
            }
        }

        private string[,] _SqlCode;

        public string[,] SqlCode
        {
            get { return _SqlCode; }
            set
            {
                _SqlCode = value;
                OnPropertyChanged("SqlCode");
            }
        }

        /// <summary>
        /// Each cell holds its own dictionary, which may be null, and no cells share one.
        /// </summary>
        private Dictionary<string, string>[,] _Information;

        public Dictionary<string, string>[,] Information
        {
            get { return _Information; }
            set
            {
                _Information = value;
                OnPropertyChanged("Information");
            }
        }

        private IConformanceCheckingResult[,] _Fitness;

        public IConformanceCheckingResult[,] Fitness
        {
            get { return _Fitness; }
            set
            {
                _Fitness = value;
                OnPropertyChanged("Fitness");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list, even if the last subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The name must spell the property exactly, because listeners match on this
                // string, and a misspelled name would update nothing.
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
