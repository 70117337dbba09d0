using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// Interaction logic for BravobexOptionsControl.xaml
    /// </summary>
    public partial class BravobexOptionsControl : UserControl, IDataSourceOptionsControl, INotifyPropertyChanged
    {
        BravobexOptions _BravobexOptions;

        #region IDataSourceOptionsControl Members

        public BravobexOptionsControl()
        {
            InitializeComponent();
            DelimiterComboBox.ItemsSource = Enum.GetValues(typeof(Delimiter));

            // Gives the checkbox a BravobexOptions to bind to before any caller assigns one.
            Options = new BravobexOptions();
        }

        public IDataSourceOptions Options
        {
            get
            {
                return _BravobexOptions;
            }
            set
            {
                // The "as" cast stores null for any options object that is not a BravobexOptions, so
                // the getter then returns null and the checkbox binding has no source.
                _BravobexOptions = value as BravobexOptions;
                // The XAML binds through ElementName=userControl, Path=Options.HasHeader, so this
                // notification makes it re-read after a replacement.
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
