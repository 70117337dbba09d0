/*
 * Represents one cell of a two-axis grid, located by a pair of dimension level values and their
 * integer indexes, and carries that cell's SQL, event logs, process model, reference model and
 * conformance results. Most setters for values shown in the UI raise PropertyChanged so bound
 * views refresh, while IndexX, IndexY, Sql, EventLog and Information raise nothing. Label,
 * CountPreview and IsSelectable are computed from other properties on every read. Preview counts
 * use -1 to mean "not counted", and the constructor and ResetCounts put both counts into that
 * state. The class is serializable, but its event subscribers are excluded from serialization.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessModel;
using System.ComponentModel;

namespace PMCubeExplorer.DataSelection
{
    [Serializable]
    public class Cell : INotifyPropertyChanged
    {
        /// <summary>
        /// Paired with ValueX to form the cell's position. Label reads the Value of each.
        /// </summary>
        private DimensionLevelValue _ValueX;
        public DimensionLevelValue ValueX
        {
            get { return _ValueX; }
            set { _ValueX = value; OnPropertyChanged("ValueX"); }
        }

        private DimensionLevelValue _ValueY;
        public DimensionLevelValue ValueY
        {
            get { return _ValueY; }
            set { _ValueY = value; OnPropertyChanged("ValueY"); }
        }

        /// <summary>
        /// The integer positions have no change notification, so views bound to them will not see
        /// later updates.
        /// </summary>
        private int _IndexX;
        public int IndexX
        {
            get { return _IndexX; }
            set { _IndexX = value; }
        }

        private int _IndexY;
        public int IndexY
        {
            get { return _IndexY; }
            set { _IndexY = value; }
        }

        private String _Sql;
        public String Sql
        {
            get { return _Sql; }
            set { _Sql = value; }
        }

        private EventLog _EventLog;
        public EventLog EventLog
        {
            get { return _EventLog; }
            set { _EventLog = value; }
        }

        private IProcessModel _ProcessModel;
        public IProcessModel ProcessModel
        {
            get { return _ProcessModel; }
            set { _ProcessModel = value; OnPropertyChanged("ProcessModel"); }
        }

        /// <summary>
        /// Free-form key/value text for the cell. The constructor sets it to an empty dictionary,
        /// so it is only null if null is assigned later.
        /// </summary>
        private Dictionary<String, String> _Information;
        public Dictionary<String, String> Information
        {
            get { return _Information; }
            set { _Information = value; }
        }

        /// <summary>
        /// These are static readonly, so every Cell shares the same two key strings.
        /// </summary>
        public static readonly String LoadingTimeInfoKey = "Loading time (ms):";
        public static readonly String MiningTimeInfoKey = "Processing Time (ms):";

        private String _ProcessModelQualityColor;
        public String ProcessModelQualityColor
        {
            get { return _ProcessModelQualityColor; }
            set { _ProcessModelQualityColor = value; OnPropertyChanged("ProcessModelQualityColor"); }
        }

        /// <summary>
        /// Label is empty unless both axis values are set. For example, ValueX.Value "A" and
        /// ValueY.Value "B" give "A, B".
        /// </summary>
        public String Label { get { return ((ValueX != null && ValueY != null) ? (ValueX.Value + ", " + ValueY.Value) : String.Empty); } }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// A value of -1 means "not counted". The setter raises "CountPreview" instead of its own
        /// name, so views bound to the combined text refresh.
        /// </summary>
        private int _PreviewCaseCount;
        public int PreviewCaseCount
        {
            get { return _PreviewCaseCount; }
            set
            {
                _PreviewCaseCount = value;
                OnPropertyChanged("CountPreview");
            }
        }

        private int _PreviewEventCount;
        public int PreviewEventCount
        {
            get { return _PreviewEventCount; }
            set
            {
                _PreviewEventCount = value;
                OnPropertyChanged("CountPreview");
            }
        }

        /// <summary>
        /// Information starts empty instead of null. Both counts start at -1, so CountPreview reads
        /// empty until both are assigned.
        /// </summary>
        public Cell()
        {
            Information = new Dictionary<string, string>();
            PreviewCaseCount = -1;
            PreviewEventCount = -1;
        }

        /// <summary>
        /// Text appears only when both counts are 0 or more. For example, 12 and 340 give "(cases:
        /// 12, events: 340)", and 0 and 0 still produce text. If either count is -1, the result is
        /// empty.
        /// </summary>
        public String CountPreview
        {
            get { return (PreviewCaseCount >= 0 && PreviewEventCount >= 0 ? "(cases: " + PreviewCaseCount + ", events: " + PreviewEventCount + ")" : string.Empty); }
        }

        /// <summary>
        /// A cell counts as selectable exactly when a process model is assigned.
        /// </summary>
        public bool IsSelectable { get { return this.ProcessModel != null; }}

        public List<string> CaseAttributeAliases { get; set; }
        public List<string> EventAttributeAliases { get; set; }

        private String _FitnessLabel;
        public String FitnessLabel
        {
            get { return _FitnessLabel; }
            set { _FitnessLabel = value; OnPropertyChanged("FitnessLabel"); }
        }

        private SimpleEventLog _SimpleEventLog;
        public SimpleEventLog SimpleEventLog
        {
            get { return _SimpleEventLog; }
            set { _SimpleEventLog = value; OnPropertyChanged("SimpleEventLog"); }
        }

        private IConformanceCheckingResult _ModelToEventLogConformance;
        public IConformanceCheckingResult ModelToEventLogConformance
        {
            get { return _ModelToEventLogConformance; }
            set { _ModelToEventLogConformance = value; OnPropertyChanged("ModelToEventLogConformance"); }
        }

        private IConformanceCheckingResult _ReferenceModelConformance;
        public IConformanceCheckingResult ReferenceModelConformance
        {
            get { return _ReferenceModelConformance; }
            set { _ReferenceModelConformance = value; OnPropertyChanged("ReferenceModelConformance"); }
        }

        private IProcessModel _ReferenceModel;
        public IProcessModel ReferenceModel
        {
            get { return _ReferenceModel; }
            set { _ReferenceModel = value; OnPropertyChanged("ReferenceModel"); }
        }

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate, so handlers are
        /// not written out. A deserialized cell starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied into a local first, so a handler removed between the null check
        /// and the call cannot cause a null dereference.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Returns both counts to -1, which empties CountPreview. Each assignment raises
        /// "CountPreview", so subscribers get two notifications.
        /// </summary>
        public void ResetCounts()
        {
            PreviewCaseCount = -1;
            PreviewEventCount = -1;
        }
    }
}
