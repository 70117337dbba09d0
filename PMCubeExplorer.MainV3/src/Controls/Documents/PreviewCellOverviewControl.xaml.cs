/*
 * Lays out a two-dimensional array of preview cells as a grid of PreviewCellControl children
 * whenever the Cells dependency property changes. The property-changed callback first clears the
 * grid. It then publishes the array's dimensions through ColumnCount and RowCount, which raise
 * PropertyChanged for any bindings. Finally it adds one child per element and places it by its
 * indices.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.CubeStructure;

namespace PMCubeExplorer.MainV3.Controls.Documents
{
	/// <summary>
	/// Interaction logic for PreviewCellOverviewControl.xaml
	/// </summary>
    public partial class PreviewCellOverviewControl : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Registering CellPropertyChanged makes every assignment of Cells rebuild the grid; the
		/// default value is null.
		/// </summary>
		public static readonly DependencyProperty CellsProperty = 
			DependencyProperty.Register("Cells", typeof(AbstractCell[,]), typeof(PreviewCellOverviewControl), new PropertyMetadata(null, CellPropertyChanged));

        private int _ColumnCount;
        private int _RowCount;
		
		public PreviewCellOverviewControl()
		{
			this.InitializeComponent();
		}

        public int ColumnCount
        {
            get { return _ColumnCount; }
            set { _ColumnCount = value; OnPropertyChanged("ColumnCount"); }
        }

        public int RowCount
        {
            get { return _RowCount; }
            set { _RowCount = value; OnPropertyChanged("RowCount"); }
        }

        public AbstractCell[,] Cells
		{
			get { return (AbstractCell[,])GetValue(CellsProperty); }
			set { SetValue(CellsProperty, value); }
		}

		private static void CellPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs  e)
		{
            PreviewCellOverviewControl control = obj as PreviewCellOverviewControl;

            // Only a PreviewCell[,] is laid out; a null value or another array type still clears
            // the grid, but ColumnCount and RowCount keep their previous values.
            PreviewCell[,] cells = e.NewValue as PreviewCell[,];
            if (control != null)
            {
                control.CellGrid.Children.Clear();
                if (cells != null)
                {
                    // The first index is the column and the second the row: a [3,2] array gives 3
                    // columns, 2 rows and 6 children, with cells[2,1] placed in column 2, row 1.
                    control.ColumnCount = cells.GetLength(0);
                    control.RowCount = cells.GetLength(1);
                    for (int x = 0; x < control.ColumnCount; x++)
                    {
                        for (int y = 0; y < control.RowCount; y++)
                        {
                            PreviewCellControl cellControl = new PreviewCellControl();
                            cellControl.Cell = cells[x, y];
                            control.CellGrid.Children.Add(cellControl);
                            Grid.SetColumn(cellControl, x);
                            Grid.SetRow(cellControl, y);
                        }
                    }
                }
            }
		}

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to invoking null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
