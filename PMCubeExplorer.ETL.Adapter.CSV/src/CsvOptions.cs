/*
 * Holds the CSV reading options, namely whether the first row is a header and which delimiter
 * separates fields. Each setter raises PropertyChanged so bound UI sees the change.
 */
using System;
using System.ComponentModel;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    public class CsvOptions : IDataSourceOptions, INotifyPropertyChanged
    {
        bool _HasHeader;
        Delimiter _Delimiter;

        #region IDataSourceOptions Members

        public bool HasHeader
        {
            get { return _HasHeader; }
            set
            {
                _HasHeader = value;
                OnPropertyChanged("HasHeader");
            }
        }

        public Delimiter Delimiter
        {
            get { return _Delimiter; }
            set
            {
                _Delimiter = value;
                OnPropertyChanged("Delimiter");
            }
        }

        #endregion
        public CsvOptions()
        {
            // Set through the property so a header row is assumed by default; Delimiter is never
            // assigned here and keeps its default value.
            HasHeader = true;
        }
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
