/*
 * Provides the options UI for CSV sources. The delimiter combo box is filled with every Delimiter
 * enum value, and a fresh CsvOptions with a header row assumed is created at construction. Options
 * raises its own PropertyChanged, so bindings follow a replaced options object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Interaction logic for CsvOptionsControl.xaml
    /// </summary>
    public partial class CsvOptionsControl : UserControl, IDataSourceOptionsControl, INotifyPropertyChanged
    {
        CsvOptions _CsvOptions;

        #region IDataSourceOptionsControl Members

        public CsvOptionsControl()
        {
            InitializeComponent();
            DelimiterComboBox.ItemsSource = Enum.GetValues(typeof(Delimiter));

            Options = new CsvOptions();
        }

        public IDataSourceOptions Options
        {
            get
            {
                return _CsvOptions;
            }
            set
            {
                // The as cast turns any IDataSourceOptions that is not a CsvOptions into null, and
                // null stays null, so the getter then returns null.
                _CsvOptions = value as CsvOptions;
                OnPropertyChanged("Options");
            }
        }

        #endregion

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
