using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Utils
{
    /// <summary>
    /// An attached property for row and column definitions
    /// </summary>
    public class GridHelper
    {
        #region Properties

        /// <summary>
        /// Row Height Property <see cref="DependencyProperty"/>.
        /// </summary>
        public static readonly DependencyProperty RowHeightProperty =
            DependencyProperty.RegisterAttached("RowHeight", typeof(int), typeof(GridHelper),
            new PropertyMetadata(-1, RowHeightChanged));

        /// <summary>
        /// Column Width Property <see cref="DependencyProperty"/>.
        /// </summary>
        public static readonly DependencyProperty ColumnWidthProperty =
            DependencyProperty.RegisterAttached("ColumnWidth", typeof(int), typeof(GridHelper),
            new PropertyMetadata(-1, ColumnWidthChanged));

        /// <summary>
        /// Row Count Property <see cref="DependencyProperty"/>.
        /// </summary>
        public static readonly DependencyProperty RowCountProperty =
            DependencyProperty.RegisterAttached("RowCount", typeof(int), typeof(GridHelper),
            new PropertyMetadata(-1, RowCountChanged));

        /// <summary>
        /// Column Count Property <see cref="DependencyProperty"/>.
        /// </summary>
        public static readonly DependencyProperty ColumnCountProperty =
            DependencyProperty.RegisterAttached("ColumnCount", typeof(int), typeof(GridHelper),
            new PropertyMetadata(-1, ColumnCountChanged));

        #endregion

        #region Accessors


        /// <summary>
        /// Returns the <see cref="RowHeightProperty"/>.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// Returns the <see cref="RowHeightProperty"/> property value.
        /// </returns>
        public static int GetRowHeight(DependencyObject obj)
        {
            return (int)obj.GetValue(RowHeightProperty);
        }

        /// <summary>
        /// Sets the <see cref="RowHeightProperty"/>.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="rowHeight">Value of the property to be set.</param>
        public static void SetRowHeight(DependencyObject obj, int rowHeight)
        {
            obj.SetValue(RowHeightProperty, rowHeight);
        }
        /// <summary>
        /// Returns the <see cref="ColumnWidthProperty"/>.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// Returns the <see cref="ColumnWidthProperty"/> property value.
        /// </returns>
        public static int GetColumnWidth(DependencyObject obj)
        {
            return (int)obj.GetValue(ColumnWidthProperty);
        }

        /// <summary>
        /// Sets the <see cref="ColumnWidthProperty"/>
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="columnWidth">Value of the property to be set.</param>
        public static void SetColumnWidth(DependencyObject obj, int columnWidth)
        {
            obj.SetValue(ColumnWidthProperty, columnWidth);
        }
        
        /// <summary>
        /// Returns the <see cref="RowCountProperty"/>.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Returns the <see cref="RowCountProperty"/> property value.</returns>
        public static int GetRowCount(DependencyObject obj)
        {
            return (int)obj.GetValue(RowCountProperty);
        }

        /// <summary>
        /// Sets the <see cref="RowCountProperty"/>
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="rowCount">value of the property to be set.</param>
        public static void SetRowCount(DependencyObject obj, int rowCount)
        {
            obj.SetValue(RowCountProperty, rowCount);
        }

        /// <summary>
        /// Defines the routine executed when the <see cref="RowCountProperty"/> changes.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The property change event arguments.</param>
        public static void RowCountChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            var grid = obj as Grid;

            // A negative count, including the default of -1, leaves the existing row definitions
            // untouched.
            if (grid != null && (int)e.NewValue >= 0)
            {
                SetRowDefinitions(grid,
                    (int)obj.GetValue(RowHeightProperty),
                    (int)e.NewValue);
            }
        }

        /// <summary>
        /// Defines the routine executed when the <see cref="RowHeightProperty"/> changes.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The property change event arguments.</param>
        public static void RowHeightChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            var grid = obj as Grid;

            // The height itself is not range-checked; a count of -1 makes the rebuild clear the
            // rows and add none.
            if (grid != null && e.NewValue != null)
            {
                SetRowDefinitions(grid,
                    (int)e.NewValue,
                    (int)obj.GetValue(RowCountProperty));
            }
        }

        /// <summary>
        /// Sets the row definitions.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="rowHeight">Default height of the row.</param>
        /// <param name="rowCount">Number of rows.</param>
        private static void SetRowDefinitions(Grid grid,
            int rowHeight,
            int rowCount)
        {
            // Clearing first keeps the number of rows equal to the count instead of appending to
            // the old ones.
            grid.RowDefinitions.Clear();

            for (int i = 0; i < rowCount; i++)
            {
                // A height of zero or less, including the default -1, gives equal star rows, so
                // three rows share the height as 1/3 each.
                if (rowHeight > 0)
                {
                    grid.RowDefinitions.Add(
                    new RowDefinition() { Height = new GridLength(rowHeight, GridUnitType.Pixel) });
                }
                else
                {
                    grid.RowDefinitions.Add(
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                }
            }
        }

        /// <summary>
        /// Returns the <see cref="ColumnCountProperty"/>.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Returns the <see cref="ColumnCountProperty"/> property value.</returns>
        public static int GetColumnCount(DependencyObject obj)
        {
            return (int)obj.GetValue(ColumnCountProperty);
        }

        /// <summary>
        /// Sets the <see cref="ColumnCountProperty"/>
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="columnCount">value of the property to be set.</param>
        public static void SetColumnCount(DependencyObject obj, int columnCount)
        {
            obj.SetValue(ColumnCountProperty, columnCount);
        }

        /// <summary>
        /// Defines the routine executed when the <see cref="ColumnCountProperty"/> changes.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The property change event arguments.</param>
        public static void ColumnCountChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            var grid = obj as Grid;

            // A negative count, including the default of -1, leaves the existing column
            // definitions untouched.
            if (grid != null && (int)e.NewValue >= 0)
            {
                SetColumnDefinitions(grid,
                    (int)obj.GetValue(ColumnWidthProperty),
                    (int)e.NewValue);
            }
        }

        /// <summary>
        /// Defines the routine executed when the <see cref="ColumnWidthProperty"/> changes.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The property change event arguments.</param>
        public static void ColumnWidthChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            var grid = obj as Grid;

            // Changing the width rebuilds all columns with the current count; a count of -1 clears
            // them.
            if (grid != null && e.NewValue != null)
            {
                SetColumnDefinitions(grid,
                (int)e.NewValue,
                (int)obj.GetValue(ColumnCountProperty));
            }
        }

        /// <summary>
        /// Sets the column definitions.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="columnWidth">The width.</param>
        /// <param name="columnCount">The column count.</param>
        private static void SetColumnDefinitions(Grid grid,
            int columnWidth,
            int columnCount)
        {
            grid.ColumnDefinitions.Clear();

            for (int i = 0; i < columnCount; i++)
            {
                // A width of 100 gives fixed 100-pixel columns, and zero or less gives equal star
                // columns.
                if (columnWidth > 0)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition()
                    { Width = new GridLength(columnWidth, GridUnitType.Pixel) });
                }
                else
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition()
                    { Width = new GridLength(1, GridUnitType.Star) });
                }
            }
        }
        #endregion
    }
}
