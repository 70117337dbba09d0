using System.Windows.Controls;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Represents control for editing dimension level.
    /// </summary>
    public partial class DimensionLevelEditorControl : UserControl
    {
        /// <summary>
        /// Dimension level which nature is edited by this control.
        /// </summary>
        private DimensionLevel _Level;

        /// <summary>
        /// Setting Level rebinds all six text boxes at once, so the value must not be null, since
        /// the binding reads Level.TableInfo.
        /// </summary>
        public DimensionLevel Level
        {
            get
            {
                return this._Level;
            }
            set
            {
                this._Level = value;
                this.BindDimensionLevel();
            }
        }

        /// <summary>
        /// This methods binds the current dimension level to the control.
        /// </summary>
        private void BindDimensionLevel()
        {
            // The Name box binds to the level itself, and the other five bind to its TableInfo.
            // Their XAML paths resolve against those two objects.
            this.TextBoxDimensionLevelDescriptionColumn.DataContext = this.Level.TableInfo;
            this.TextBoxDimensionLevelFKParentColumn.DataContext = this.Level.TableInfo;
            this.TextBoxDimensionLevelIdColumn.DataContext = this.Level.TableInfo;
            this.TextBoxDimensionLevelName.DataContext = this.Level;
            this.TextBoxDimensionLevelTableName.DataContext = this.Level.TableInfo;
            this.TextBoxDimensionLevelValueColumn.DataContext = this.Level.TableInfo;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DimensionLevelEditorControl()
        {
            InitializeComponent();
        }
    }
}
