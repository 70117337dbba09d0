using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.MainV3.Operation
{
    /// <summary>
    /// Gives the number of cells of the current OLAP operation.
    /// </summary>
    public delegate int CellCountFunc();

    /// <summary>
    /// Raised when the active style operations of the open model views change.
    /// </summary>
    public delegate void ActiveStyleOperationsChangedHandler();

    /// <summary>
    /// One stage of the analysis (OLAP, event log, classifier, ... consolidation). A stage runs its
    /// operations on the state its predecessors left in the <see cref="OperationState"/>, publishes
    /// its result to the result cube and then runs its successors, so a change at one stage flows
    /// through every later stage.
    /// </summary>
    public abstract class OperationLevelBase
    {
        /// <summary>
        /// Runs an action on the UI thread and waits for it: levels execute on the progress
        /// indicator's worker thread.
        /// </summary>
        internal static Action<Action> RunOnUiThread = UiUtil.ExecUi;

        protected OperationLevelBase(CellCountFunc cellCountFunc)
        {
            Successors = new List<OperationLevelBase>();
        }

        public List<OperationLevelBase> Successors { get; private set; }

        /// <summary>
        /// The number of operations this stage needs before it runs at all.
        /// </summary>
        protected abstract int MinOpCount { get; }

        protected abstract int OperationCount { get; }

        protected abstract void ExecuteInternal(OperationState opState);

        protected abstract int MaxProgressInternal(int cellCount);

        protected abstract void UpdateUi();

        /// <summary>
        /// Runs this stage (when it has its minimum of operations), updates its view and then runs
        /// every successor on the same state.
        /// </summary>
        public void Execute(OperationState opState)
        {
            if (OperationCount >= MinOpCount)
            {
                ExecuteInternal(opState);
            }
            RunOnUiThread(UpdateUi);
            foreach (var successor in Successors)
            {
                successor.Execute(opState);
            }
        }

        /// <summary>
        /// The progress steps of this stage and of every stage after it.
        /// </summary>
        public int GetMaxProgress(int cellCount)
        {
            return MaxProgressInternal(cellCount) + Successors.Sum(successor => successor.GetMaxProgress(cellCount));
        }

        #region Result cube updates (skipped while there is no result cube or no result)

        private static void UpdateResultCube<TData>(TData data, Action<CubeStructure.ResultCube, TData> set) where TData : class
        {
            var cube = ApplicationState.Instance.ResultCube;
            if (cube != null && data != null)
            {
                RunOnUiThread(() => set(cube, data));
            }
        }

        protected void UpdateApplicationState(PMCubeExplorer.DataSelection.EventLog[,] eventLogs)
        {
            UpdateResultCube(eventLogs, (cube, data) => cube.SetEventLogs(data));
        }

        protected void UpdateApplicationState(ILogMetrics[,] logMetrics)
        {
            UpdateResultCube(logMetrics, (cube, data) => cube.SetLogMetrics(data));
        }

        protected void UpdateApplicationState(IProcessModel[,] processModels)
        {
            UpdateResultCube(processModels, (cube, data) => cube.SetProcessModels(data));
        }

        protected void UpdateApplicationState(Representativity[,] representativity)
        {
            UpdateResultCube(representativity, (cube, data) => cube.SetRepresentativity(data));
        }

        protected void UpdateApplicationState(bool[,] visibility)
        {
            UpdateResultCube(visibility, (cube, data) => cube.SetVisibility(data));
        }

        protected void UpdateApplicationState(string[,] sqlCodes)
        {
            UpdateResultCube(sqlCodes, (cube, data) => cube.SetSqlCodes(data));
        }

        protected void UpdateApplicationState(IConformanceCheckingResult[,] fitness)
        {
            UpdateResultCube(fitness, (cube, data) => cube.SetFitness(data));
        }

        #endregion
    }

    /// <summary>
    /// A stage with its history of operations of one kind: the operations up to CurrentOpIndex are
    /// applied; undo and redo move that index and run the stage again.
    /// </summary>
    public abstract class OperationLevel<T> : OperationLevelBase, INotifyPropertyChanged where T : class
    {
        private int _CurrentOpIndex = -1;

        protected OperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {
            Operations = new ObservableCollection<T>();
        }

        public ObservableCollection<T> Operations { get; private set; }

        /// <summary>
        /// The index of the current operation, -1 when none is applied.
        /// </summary>
        public int CurrentOpIndex
        {
            get { return _CurrentOpIndex; }
            private set
            {
                _CurrentOpIndex = value;
                OnPropertyChanged("CurrentOpIndex");
            }
        }

        public T CurrentOp
        {
            get { return CurrentOpIndex >= 0 ? Operations[CurrentOpIndex] : null; }
        }

        protected override int OperationCount
        {
            get { return Operations.Count; }
        }

        /// <summary>
        /// Makes the operation the current one, dropping the undone operations after the current
        /// one. It does not run it: callers execute the level afterwards. Operations is bound by the
        /// History pane, so it changes on the UI thread (callers run on a worker thread).
        /// </summary>
        public void AddOperation(T operation)
        {
            RunOnUiThread(() =>
            {
                while (Operations.Count > CurrentOpIndex + 1)
                {
                    Operations.RemoveAt(Operations.Count - 1);
                }
                Operations.Add(operation);
                CurrentOpIndex = Operations.Count - 1;
            });
        }

        /// <summary>
        /// Steps back one operation (a stage that needs operations keeps its first) and runs the
        /// stage and its successors again.
        /// </summary>
        public void Undo(OperationState opState)
        {
            if (CurrentOpIndex > MinOpCount - 1)
            {
                CurrentOpIndex--;
                Execute(opState);
            }
        }

        /// <summary>
        /// Steps forward to the next undone operation and runs the stage and its successors again.
        /// </summary>
        public void Redo(OperationState opState)
        {
            if (CurrentOpIndex < Operations.Count - 1)
            {
                CurrentOpIndex++;
                Execute(opState);
            }
        }

        /// <summary>
        /// Runs the operation at the index on the input; gives the default without one.
        /// </summary>
        protected TOut ExecuteSingleOperation<TOp, TIn, TOut>(IList<TOp> operations, int index, TIn input) where TOp : IOperation<TIn, TOut>
        {
            if (index < 0)
            {
                return default(TOut);
            }
            return Run<TIn, TOut>(operations[index], input);
        }

        /// <summary>
        /// Runs the operations up to the current one in turn, each on the result of the one before.
        /// </summary>
        protected TData ExecuteAllOperations<TOp, TData>(IList<TOp> operations, TData input) where TOp : IOperation<TData, TData>
        {
            TData data = input;
            for (int i = 0; i <= CurrentOpIndex; i++)
            {
                data = Run<TData, TData>(operations[i], data);
            }
            return data;
        }

        /// <summary>
        /// Runs an operation with the progress indicator that OperationUtil holds.
        /// </summary>
        private static TOut Run<TIn, TOut>(IOperation<TIn, TOut> operation, TIn input)
        {
            return operation.Execute(input, OperationUtil.Instance.ProgressIndicator);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
