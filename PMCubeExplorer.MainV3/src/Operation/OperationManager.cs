using System;
using System.ComponentModel;
using System.Windows;
using log4net;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.MainV3.Operation.Classifier;
using PMCubeExplorer.MainV3.Operation.Conformance;
using PMCubeExplorer.MainV3.Operation.Consolidation;
using PMCubeExplorer.MainV3.Operation.Enhancement;
using PMCubeExplorer.MainV3.Operation.EventLog;
using PMCubeExplorer.MainV3.Operation.Olap;
using PMCubeExplorer.MainV3.Operation.ProcessDiscovery;
using PMCubeExplorer.MainV3.Operation.ProcessModel;
using PMCubeExplorer.MainV3.Operation.SimpleEventLog;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.OlapServer;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.TimeEnhancement;

namespace PMCubeExplorer.MainV3.Operation
{
    /// <summary>
    /// Verwaltet die Operationslevel und führt Operationen aus.
    /// </summary>
    public class OperationManager : INotifyPropertyChanged
    {
        #region Constructors & Destructors

        /// <summary>
        /// Prevents a default instance of the <see cref="OperationManager"/> class from being created.
        /// </summary>
        private OperationManager()
        {
            // Every level gets GetCellCount, so all of them size their work by the cell count of
            // the current OLAP operation. GetCellCount reads OlapOperationLevel, which is still
            // null until this line completes, so no level may call the delegate inside its own
            // constructor.
            OlapOperationLevel = new OlapOperationLevel(GetCellCount);
            EventLogOperationLevel = new EventLogOperationLevel(GetCellCount);
            ClassifierOperationLevel = new ClassifierOperationLevel(GetCellCount);
            SimpleEventLogOperationLevel = new SimpleEventLogOperationLevel(GetCellCount);
            ProcessDiscoveryOperationLevel = new ProcessDiscoveryOperationLevel(GetCellCount);
            EnhancementOperationLevel = new EnhancementOperationLevel(GetCellCount);
            ConformanceCheckingOperationLevel = new ConformanceCheckingOperationLevel(GetCellCount);
            ProcessModelOperationLevel = new ProcessModelOperationLevel(GetCellCount);
            ConsolidationOperationLevel = new ConsolidationOperationLevel(GetCellCount);

            // These links set the stage order: OLAP, event log, classifier, simple event log,
            // process discovery, enhancement, conformance checking, process model, consolidation.
            // All nine levels must exist before they are linked, so creation comes first.
            OlapOperationLevel.Successors.Add(EventLogOperationLevel);
            EventLogOperationLevel.Successors.Add(ClassifierOperationLevel);
            ClassifierOperationLevel.Successors.Add(SimpleEventLogOperationLevel);
            SimpleEventLogOperationLevel.Successors.Add(ProcessDiscoveryOperationLevel);
            ProcessDiscoveryOperationLevel.Successors.Add(EnhancementOperationLevel);
            EnhancementOperationLevel.Successors.Add(ConformanceCheckingOperationLevel);
            ConformanceCheckingOperationLevel.Successors.Add(ProcessModelOperationLevel);
            ProcessModelOperationLevel.Successors.Add(ConsolidationOperationLevel);

            // OpState must be set before any callback is registered, because every Execute, Undo
            // and Redo method passes this state to its level.
            OpState = new OperationState();
            // The progress indicator belongs to the main window, and Instance may be first read
            // off the UI thread, so it is fetched through the dispatcher. Invoke waits for the
            // result, so _Progress is set before it is handed to OperationUtil below.
            // Application.Current must exist when this runs.
            Application.Current.Dispatcher.Invoke(new Action(() => _Progress = UiUtil.GetMainProgressIndicator()));

            // Registriere die Callbacks der Operationsarten.
            OperationUtil.Instance.RegisterAddOperationCallback<IClassifierOperation>(ClassifierOperationLevel.AddOperation);
            // Each operation interface maps to exactly one level's AddOperation. A new operation
            // kind must be registered here, in the execution callbacks below and in
            // GetMaxProgress(Type), or it gets no level and a maximum progress of 0.
            OperationUtil.Instance.RegisterAddOperationCallback<IConformanceCheckingOperation>(
                ConformanceCheckingOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<IConsolidationOperation>(
                ConsolidationOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<IEnhancementOperation>(
                EnhancementOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<IEventLogOperation>(
                EventLogOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<IOlapOperation>(OlapOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<IProcessDiscoveryOperation>(
                ProcessDiscoveryOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<IProcessModelOperation>(
                ProcessModelOperationLevel.AddOperation);
            OperationUtil.Instance.RegisterAddOperationCallback<ISimpleEventLogOperation>(
                SimpleEventLogOperationLevel.AddOperation);

            // Registriere die Ausführungs-Callbacks der Operationsarten.
            OperationUtil.Instance.RegisterExecutionCallback<IClassifierOperation>(ExecuteClassifierOperations);
            // The execution callbacks use the same interface-to-level mapping as the add callbacks
            // above and must stay in step with them.
            OperationUtil.Instance.RegisterExecutionCallback<IConformanceCheckingOperation>(
                ExecuteConformanceCheckingOperations);
            OperationUtil.Instance
                .RegisterExecutionCallback<IConsolidationOperation>(ExecuteConsolidationOperation);
            OperationUtil.Instance.RegisterExecutionCallback<IEnhancementOperation>(ExecuteEnhancementOperations);
            OperationUtil.Instance.RegisterExecutionCallback<IEventLogOperation>(ExecuteEventLogOperations);
            OperationUtil.Instance.RegisterExecutionCallback<IOlapOperation>(ExecuteOlapOperations);
            OperationUtil.Instance.RegisterExecutionCallback<IProcessDiscoveryOperation>(
                ExecuteProcessDiscoveryOperations);
            OperationUtil.Instance.RegisterExecutionCallback<IProcessModelOperation>(ExecuteProcessModelOperations);
            OperationUtil.Instance.RegisterExecutionCallback<ISimpleEventLogOperation>(ExecuteSimpleEventLogOperation);

            // Registriere den Fortschrittsbalken in OperationUtil.
            OperationUtil.Instance.ProgressIndicator = _Progress;
            // GetMaxProgress is overloaded for IOlapOperation and for Type. The compiler picks the
            // overload whose parameter matches the delegate type of MaxProgressCallback.
            OperationUtil.Instance.MaxProgressCallback = GetMaxProgress;
        }

        #endregion

        #region Static Fields

        /// <summary>
        /// Loggt Zustandinformationen.
        /// </summary>
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(OperationManager));

        /// <summary>
        /// Die Instanz, die die gesamten Operationen verwaltet.
        /// </summary>
        private static OperationManager _Instance;

        #endregion

        #region Fields

        /// <summary>
        /// Der Fortschrittsbalken für Hintergrundoperationen.
        /// </summary>
        private ProgressIndicator _Progress;

        #endregion

        #region Public Properties

        /// <summary>
        /// Die Instanz, die die gesamten Operationen verwaltet.
        /// </summary>
        public static OperationManager Instance
        {
            get
            {
                // The first read builds the manager and all of its levels, registers every
                // callback with OperationUtil and fetches the progress indicator. It therefore
                // needs a running WPF application. Later reads return the same instance.
                if (_Instance == null)
                {
                    _Instance = new OperationManager();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Gets or sets der aktuelle Zustand der Operation.
        /// </summary>
        public OperationState OpState
        {
            get { return _OpState; }
            set
            {
                // The event is raised even when the same state is assigned again.
                _OpState = value;
                OnPropertyChanged("OpState");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen, die auf dem OLAP-Cube arbeiten.
        /// </summary>
        public OperationLevel<IOlapOperation> OlapOperationLevel
        {
            get { return _OlapOperationLevel; }
            set
            {
                _OlapOperationLevel = value;
                OnPropertyChanged("OlapOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operations, die auf dem Eventlog arbeitet.
        /// </summary>
        public OperationLevel<IEventLogOperation> EventLogOperationLevel
        {
            get { return _EventLogOperationLevel; }
            set
            {
                _EventLogOperationLevel = value;
                OnPropertyChanged("EventLogOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen, die auf dem OLAP-Cube Event-Klassifikatoren extrahieren.
        /// </summary>
        public OperationLevel<IClassifierOperation> ClassifierOperationLevel
        {
            get { return _ClassifierOperationLevel; }
            set
            {
                _ClassifierOperationLevel = value;
                OnPropertyChanged("ClassifierOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen, die auf dem Eventlog einfache Operationen durchführen.
        /// </summary>
        public OperationLevel<ISimpleEventLogOperation> SimpleEventLogOperationLevel
        {
            get { return _SimpleEventLogOperationLevel; }
            set
            {
                _SimpleEventLogOperationLevel = value;
                OnPropertyChanged("SimpleEventLogOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen, die auf Event-Logs Process Discovery-Vorgänge anwenden.
        /// </summary>
        public OperationLevel<IProcessDiscoveryOperation> ProcessDiscoveryOperationLevel
        {
            get { return _ProcessDiscoveryOperationLevel; }
            set
            {
                _ProcessDiscoveryOperationLevel = value;
                OnPropertyChanged("ProcessDiscoveryOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen, die auf einem Event-Log Event-Log Enhancement-Vorgänge durchführen.
        /// </summary>
        public OperationLevel<IEnhancementOperation> EnhancementOperationLevel
        {
            get { return _EnhancementOperationLevel; }
            set
            {
                _EnhancementOperationLevel = value;
                OnPropertyChanged("EnhancementOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen für Conformance Checking zwischen Prozessmodell und Event-Log.
        /// </summary>
        public ConformanceCheckingOperationLevel ConformanceCheckingOperationLevel
        {
            // This level is exposed as its own class rather than as OperationLevel<T>, so bindings
            // and callers see that class's members.
            get { return _ConformanceCheckingOperationLevel; }
            set
            {
                _ConformanceCheckingOperationLevel = value;
                OnPropertyChanged("ConformanceCheckingOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen, die auf einem Prozessmodell arbeiten.
        /// </summary>
        public OperationLevel<IProcessModelOperation> ProcessModelOperationLevel
        {
            get { return _ProcessModelOperationLevel; }
            set
            {
                _ProcessModelOperationLevel = value;
                OnPropertyChanged("ProcessModelOperationLevel");
            }
        }

        /// <summary>
        /// Gets or sets die Operationen für die Konsolidierung von Prozessmodellen.
        /// </summary>
        public OperationLevel<IConsolidationOperation> ConsolidationOperationLevel
        {
            get { return _ConsolidationOperationLevel; }
            set
            {
                _ConsolidationOperationLevel = value;
                OnPropertyChanged("ConsolidationOperationLevel");
            }
        }

        #endregion

        #region Operation Execution

        /// <summary>
        /// Führt die Operationen im OlapOperationLevel aus.
        /// </summary>
        public void ExecuteOlapOperations()
        {
            // Reads OpState at call time. If OpState is replaced, later executions work on the new
            // state object.
            OlapOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im EventLogOperationLevel aus.
        /// </summary>
        public void ExecuteEventLogOperations()
        {
            EventLogOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im ClassifierOperationLevel aus.
        /// </summary>
        public void ExecuteClassifierOperations()
        {
            ClassifierOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im SimpleEventLogOperationLevel aus.
        /// </summary>
        public void ExecuteSimpleEventLogOperation()
        {
            SimpleEventLogOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im ProcessDiscoveryOperationLevel aus.
        /// </summary>
        public void ExecuteProcessDiscoveryOperations()
        {
            ProcessDiscoveryOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im EnhancementOperationLevel aus.
        /// </summary>
        public void ExecuteEnhancementOperations()
        {
            EnhancementOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im ConformanceCheckingOperationLevel aus.
        /// </summary>
        public void ExecuteConformanceCheckingOperations()
        {
            ConformanceCheckingOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im ProcessModelOperationLevel aus.
        /// </summary>
        public void ExecuteProcessModelOperations()
        {
            ProcessModelOperationLevel.Execute(OpState);
        }

        /// <summary>
        /// Führt die Operationen im ConsolidationOperationLevel aus.
        /// </summary>
        public void ExecuteConsolidationOperation()
        {
            ConsolidationOperationLevel.Execute(OpState);
        }

        #endregion

        #region Undo Operations

        /// <summary>
        /// Wird Undo im OlapOperationLevel aufgerufen.
        /// </summary>
        public void UndoOlapOperation()
        {
            // Reads the field directly. It holds the same object as OpState, so undo works on the
            // same state as execution.
            OlapOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im EventLogOperationLevel aufgerufen.
        /// </summary>
        public void UndoEventLogOperation()
        {
            EventLogOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im ClassifierOperationLevel aufgerufen.
        /// </summary>
        public void UndoClassifierOperation()
        {
            ClassifierOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im SimpleEventLogLevel aufgerufen.
        /// </summary>
        public void UndoSimpleEventLogOperation()
        {
            SimpleEventLogOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im ProcessDiscoveryOperationLevel aufgerufen.
        /// </summary>
        public void UndoProcessDiscoveryOperation()
        {
            ProcessDiscoveryOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im EnhancementOperationLevel aufgerufen.
        /// </summary>
        public void UndoEnhancementOperation()
        {
            EnhancementOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im ConformanceCheckingOperationLevel aufgerufen.
        /// </summary>
        public void UndoConformanceCheckingOperation()
        {
            ConformanceCheckingOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im ProcessModelOperationLevel aufgerufen.
        /// </summary>
        public void UndoProcessModelOperation()
        {
            ProcessModelOperationLevel.Undo(_OpState);
        }

        /// <summary>
        /// Wird Undo im ConsolidationOperationLevel aufgerufen.
        /// </summary>
        public void UndoConsolidationOperation()
        {
            ConsolidationOperationLevel.Undo(_OpState);
        }

        #endregion

        #region Redo Operations

        /// <summary>
        /// Wird Redo im OlapOperationLevel aufgerufen.
        /// </summary>
        public void RedoOlapOperation()
        {
            // Uses the same state object as Execute and Undo on this level.
            OlapOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Wird Redo im EventLogOperationLevel aufgerufen.
        /// </summary>
        public void RedoEventLogOperation()
        {
            EventLogOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Wird Redo im ClassifierOperationLevel aufgerufen.
        /// </summary>
        public void RedoClassifierOperation()
        {
            ClassifierOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Wird Redo im SimpleEventLogLevel aufgerufen.
        /// </summary>
        public void RedoSimpleEventLogOperation()
        {
            SimpleEventLogOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Proxy-Methode für das Wiederholen der Berechnung der ProcessDiscoveryOperation.
        /// </summary>
        public void RedoProcessDiscoveryOperation()
        {
            ProcessDiscoveryOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Proxy-Methode für das Wiederholen der Berechnung der EnhancementOperation.
        /// </summary>
        public void RedoEnhancementOperation()
        {
            EnhancementOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Proxy-Methode für das Wiederholen der Berechnung der ConformanceChechingOperation.
        /// </summary>
        public void RedoConformanceCheckingOperation()
        {
            ConformanceCheckingOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Proxy-Methode für das Wiederholen der Berechnung der ProcessModelOperation.
        /// </summary>
        public void RedoProcessModelOperation()
        {
            ProcessModelOperationLevel.Redo(_OpState);
        }

        /// <summary>
        /// Proxy-Methode für das Wiederholen der Berechnung der ConsolidationOperation.
        /// </summary>
        public void RedoConsolidationOperation()
        {
            ConsolidationOperationLevel.Redo(_OpState);
        }

        #endregion

        #region Operation Functions

        /// <summary>
        /// Berechnet die Anzahl der Zellen im Cube, die für die aktuelle Operation verwendet werden.
        /// </summary>
        /// <returns> Die Anzahl der Zellen. </returns>
        public int GetCellCount()
        {
            // Returns 0 until an OLAP operation has become current. Downstream levels therefore
            // get 0 cells before any cube selection has been made.
            if (OlapOperationLevel.CurrentOp == null)
            {
                return 0;
            }
            return OlapOperationLevel.CurrentOp.CellCount;
        }

        /// <summary>
        /// Gibt die maximale Anzahl des Fortschritts einer Operationen dieser Art.
        /// </summary>
        /// <param name="op"> Die Operation. </param>
        /// <returns> Der höchste mögliche Fortschritt. </returns>
        public int GetMaxProgress(IOlapOperation op)
        {
            // Uses the given operation's own CellCount rather than the current one from
            // GetCellCount, so the maximum reflects the OLAP operation passed in. A null op throws
            // NullReferenceException.
            return OlapOperationLevel.GetMaxProgress(op.CellCount);
        }

        /// <summary>
        /// Ruft GetMaxProgress auf den richtigen Level auf.
        /// </summary>
        /// <param name="opType"> Die Operationsart. </param>
        /// <returns> Der maximale Fortschritt. </returns>
        public int GetMaxProgress(Type opType)
        {
            // Matching uses exact Type equality against the interfaces. A concrete operation
            // class, a derived interface or typeof(IOlapOperation) matches no branch and falls
            // through to 0. OLAP operations get their maximum only through the IOlapOperation
            // overload.
            if (opType == typeof(IEventLogOperation))
            {
                // Every non-OLAP level is sized by the current OLAP operation's cell count, not by
                // its own input.
                return EventLogOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(IClassifierOperation))
            {
                return ClassifierOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(ISimpleEventLogOperation))
            {
                return SimpleEventLogOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(IProcessDiscoveryOperation))
            {
                return ProcessDiscoveryOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(IEnhancementOperation))
            {
                return EnhancementOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(IConformanceCheckingOperation))
            {
                return ConformanceCheckingOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(IProcessModelOperation))
            {
                return ProcessModelOperationLevel.GetMaxProgress(GetCellCount());
            }
            if (opType == typeof(IConsolidationOperation))
            {
                return ConsolidationOperationLevel.GetMaxProgress(GetCellCount());
            }
            // Unknown operation types report a maximum progress of 0.
            return 0;
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Property hat sich geändert Ereignis.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Wird aufgerufen, wenn eine Property sich ändert.
        /// </summary>
        /// <param name="name"> Name der Property. </param>
        protected void OnPropertyChanged(string name)
        {
            // Copies the handler into a local, so a subscriber removed between the null check and
            // the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Der aktuelle Zustand der Operation.
        /// </summary>
        private OperationState _OpState;

        /// <summary>
        /// Die derzeitig ausgeführten Operationen, die auf dem Cube angewendet werden.
        /// </summary>
        private OperationLevel<IOlapOperation> _OlapOperationLevel;

        /// <summary>
        /// Die Operationen, die auf dem Eventlog arbeiten.
        /// </summary>
        private OperationLevel<IEventLogOperation> _EventLogOperationLevel;

        /// <summary>
        /// Die Operationen, die auf dem OLAP-Cube Event-Klassifikatoren extrahieren.
        /// </summary>
        private OperationLevel<IClassifierOperation> _ClassifierOperationLevel;

        /// <summary>
        /// Die Operationen, die auf dem Eventlog einfache Operationen durchführen.
        /// </summary>
        private OperationLevel<ISimpleEventLogOperation> _SimpleEventLogOperationLevel;

        /// <summary>
        /// Die Operationen, die auf Event-Logs Process Discovery-Vorgänge anwenden.
        /// </summary>
        private OperationLevel<IProcessDiscoveryOperation> _ProcessDiscoveryOperationLevel;

        /// <summary>
        /// Die Operationen, die auf einem Event-Log Event-Log Enhancement-Vorgänge durchführen.
        /// </summary>
        private OperationLevel<IEnhancementOperation> _EnhancementOperationLevel;

        /// <summary>
        /// Die Operationen für Conformance Checking zwischen Prozessmodell und Event-Log.
        /// </summary>
        private ConformanceCheckingOperationLevel _ConformanceCheckingOperationLevel;

        /// <summary>
        /// Die derzeitig ausgeführten Operationen, die auf einem Prozessmodell arbeiten.
        /// </summary>
        private OperationLevel<IProcessModelOperation> _ProcessModelOperationLevel;

        /// <summary>
        /// Die derzeitig ausgeführten Operationen für die Konsolidierung von Prozessmodellen.
        /// </summary>
        private OperationLevel<IConsolidationOperation> _ConsolidationOperationLevel;

        #endregion
    }
}
