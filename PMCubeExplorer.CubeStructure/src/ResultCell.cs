using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// Represents a cell of the result cube.
    /// </summary>
    public class ResultCell : AbstractCell
    {
        #region Constructors

        /// <summary>
        /// The handler is registered before IsVisible is set, so the default assignment already
        /// passes through it; it ignores every property except EventLog.
        /// </summary>
        public ResultCell() : base()
        {
            // Register an event handler.
            PropertyChanged += HandlePropertyChanged;

            // Set default values.
            IsVisible = true;
        }

        /// <summary>
        /// The same registration as in the parameterless constructor; copying from another cell
        /// does not carry over an event log, so the counts start at zero.
        /// </summary>
        public ResultCell(AbstractCell otherCell) : base(otherCell)
        {
            // Register an event handler.
            PropertyChanged += HandlePropertyChanged;

            // Set default values.
            IsVisible = true;
        }

        #endregion

        #region Properties

        private EventLog _EventLog;

        public EventLog EventLog
        {
            get { return _EventLog; }
            set
            {
                _EventLog = value;
                // Raising this change makes HandlePropertyChanged recompute CaseCount and
                // EventCount, so the log has to be set through this property and not through the
                // field.
                OnPropertyChanged("EventLog");
            }
        }

        private ILogMetrics _LogMetrics;

        public ILogMetrics LogMetrics
        {
            get { return _LogMetrics; }
            set
            {
                _LogMetrics = value;
                OnPropertyChanged("LogMetrics");
            }
        }

        private IProcessModel _ProcessModel;

        public IProcessModel ProcessModel
        {
            get { return _ProcessModel; }
            set
            {
                _ProcessModel = value;
                OnPropertyChanged("ProcessModel");
            }
        }

        private String _Sql;

        public String Sql
        {
            get { return _Sql; }
            set 
            {
                _Sql = value;
                OnPropertyChanged("Sql");
            }
        }        

        private Dictionary<String, Object> _Statistics;

        public Dictionary<String, Object> Statistics
        {
            get { return _Statistics; }
            set
            {
                _Statistics = value;
                OnPropertyChanged("Statistics");
            }
        }

        private Boolean _IsSelected;

        public Boolean IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private int _CaseCount;
        /// <summary>
        /// Gets the number of cases for this cell's log.
        /// </summary>
        public Int32 CaseCount
        {
            get { return _CaseCount; }
            // Private setter: the count is derived only from EventLog in HandlePropertyChanged and
            // is never set from outside.
            private set
            {
                _CaseCount = value;
                OnPropertyChanged("CaseCount");
            }
        }

        private int _EventCount;
        /// <summary>
        /// Gets the number of events for this cell's log.
        /// </summary>
        public Int32 EventCount
        {
            get { return _EventCount; }
            // Private setter: kept in step with EventLog by HandlePropertyChanged.
            private set
            {
                _EventCount = value;
                OnPropertyChanged("EventCount");
            }
        }

        private Representativity _Representativity;
        /// <summary>
        /// Gets the representativity for this cell's log.
        /// </summary>
        public Representativity Representativity
        {
            get { return _Representativity; }
            set
            {
                _Representativity = value;
                OnPropertyChanged("Representativity");
            }
        }

        private Boolean _IsVisible;
        /// <summary>
        /// Gets the visibility for cell's model.
        /// </summary>
        public Boolean IsVisible
        {
            get { return _IsVisible; }
            set
            {
                _IsVisible = value;
                // Defaults to true in both constructors, so a cell's model is shown until
                // SetVisibility says otherwise.
                OnPropertyChanged("IsVisible");
            }
        }

        private IConformanceCheckingResult _ConformanceCheckingResult;

        public IConformanceCheckingResult ConformanceCheckingResult
        {
            get { return _ConformanceCheckingResult; }
            set 
            { 
                this._ConformanceCheckingResult = value;
                OnPropertyChanged("ConformanceCheckingResult");
            }
        }        
        
        #endregion

        #region Event Handler

        /// <summary>
        /// Handles change of properties of this class.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event Arguments</param>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Check if the Event Log was changed.
            if(sender == this && e.PropertyName == "EventLog")
            {
                // Update the number of cases.
                this.CaseCount = this.EventLog.Cases.Count;

                // Update the number of events.
                this.EventCount = this.EventLog.Cases.Sum(item => item.Events.Count);                
            }
        }

        #endregion
    }
}
