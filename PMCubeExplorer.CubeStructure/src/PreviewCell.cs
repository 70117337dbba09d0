using System;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// Represents a cell of the preview cube.
    /// </summary>
    public class PreviewCell : AbstractCell
    {
        /// <summary>
        /// Create a new instance of a PreviewCell.
        /// </summary>
        public PreviewCell()
        {
            // Initialize number of cases and events for preview cell to -1.
            PreviewCaseCount = -1;
            // Both counts start at -1, which CountPreview treats as "no preview yet", so a cell
            // with zero cases and events can still be told apart from an ungenerated one.
            PreviewEventCount = -1;
        }

        /// <summary>
        /// Gets the description of the log that is represented through this cell.
        /// </summary>
        public String CountPreview
        {
            // Text is produced only when both counts are non-negative; if either is still -1 the
            // binding gets an empty string.
            get
            {
                // Check if preview has been generated for case and counts. Else return an empty string.
                return (PreviewCaseCount >= 0) && (PreviewEventCount >= 0) ? 
                    "(cases: " + this.PreviewCaseCount + ", events: " + this.PreviewEventCount + ")" : 
                    String.Empty;
            }
        }

        private int _PreviewCaseCount;
        /// <summary>
        /// Gets the number of cases or items that fit the combination of this cell.
        /// </summary>
        public int PreviewCaseCount
        { 
            get
            {
                return _PreviewCaseCount;
            }
            set
            {
                _PreviewCaseCount = value;
                // Raises the change for CountPreview rather than PreviewCaseCount, since bindings
                // show the combined text and it has no setter of its own to notify.
                OnPropertyChanged("CountPreview");
            }
        }

        private int _PreviewEventCount;
        /// <summary>
        /// Gets the number of items that fit the combination of this cell.
        /// </summary>
        public int PreviewEventCount
        { 
            get
            {
                return _PreviewEventCount; 
            }
            set
            {
                _PreviewEventCount = value;
                // Same as for the case count: every update of either count must refresh the
                // combined text.
                OnPropertyChanged("CountPreview");
            }
        }
    }
}
