using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections;

namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// Interaction logic for SAMappingEditor.xaml
    /// </summary>
    public partial class SAMappingEditor : UserControl, INotifyPropertyChanged, IDataSourceToStagingAreaMappingEditor
    {
        /// <summary>
        /// Defaults to false and becomes true only after a mapping property change finds a
        /// non-empty TableName.
        /// </summary>
        public static readonly DependencyProperty IsInputValidProperty
           = DependencyProperty.Register("IsInputValid",
                                  typeof(bool),
                                  typeof(SAMappingEditor),
                                  new PropertyMetadata(false));

        BravobexToStagingAreaMapping _BravobexMapping;
        public BravobexToStagingAreaMapping BravobexMapping
        {
            get { return _BravobexMapping; }
            set 
            {
                _BravobexMapping = value;
                OnPropertyChanged("BravobexMapping");
            }
        }

        #region IDataSourceMappingEditor Members

        public IDataSourceToStagingAreaMapping Mapping
        {
            get { return BravobexMapping; }
        }



        #endregion

        public SAMappingEditor()
        {
            InitializeComponent();

            InitDataContext();
        }

        void InitDataContext()
        {
            // Only these three controls get DataContext; the column detail controls bind by
            // ElementName to the list's SelectedItem and need none.
            BravobexColumnsListBox.DataContext = this;

            TableNameTextBox.DataContext = this;
            DropTableCheckBox.DataContext = this;
        }

        /// <summary>
        /// If the header is null or empty, BravobexMapping is left unchanged, so Mapping returns null on
        /// a first call.
        /// </summary>
        public void Init(string filePath, IDataSourceOptions options)
        {
            var columnNames = GetBravobexColumnNames(filePath, options);
            if (columnNames != null && columnNames.Any())
            {
                InitViewModel(columnNames);
            }
        }

        IEnumerable<string> GetBravobexColumnNames(string file, IDataSourceOptions options)
        {
            var bravobexReader = new BRAVOBEXReader(file, options as BravobexOptions);
            string[] bravobexRow = bravobexReader.ReadHeader();
            // ReadHeader's array is returned as it stands, possibly null; Init checks for that.
            return bravobexRow as IEnumerable<string>;
        }

        /// <summary>
        /// 初始化视图模型对象
        /// </summary>
        /// <param name="columnNames"></param>
        void InitViewModel(IEnumerable<string> columnNames)
        {
            // Each successful Init replaces the whole mapping, so edits from an earlier call are
            // discarded.
            BravobexMapping = new BravobexToStagingAreaMapping();

            // Item edits do not raise this event; only TableName, IsDropTableIfExists and Items
            // changes reach the handler.
            BravobexMapping.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);

            foreach (string columnName in columnNames)
            {
                var item = new BravobexToStagingAreaMappingItem();
                item.BravobexColumnName = columnName;
                item.IsSelected = true;
                item.DatabaseAttribute = new PMCubeExplorer.ETL.DatabaseAttribute(
                    BravobexToDbColumnName(columnName),
                    SchemaGenerator.GetDatabaseType(typeof(string).ToString()),
                    false);
                BravobexMapping.Items.Add(item);
            }
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Whitespace-only names count as valid, since only null and empty are rejected.
            IsInputValid = !string.IsNullOrEmpty(BravobexMapping.TableName);
        }

        /// <summary>
        /// Letters and digits are kept, underscores and whitespace become '_', everything else is
        /// dropped. Example: "Unit Price ($)" gives "Unit_Price_", "a-b c" gives "ab_c". A header
        /// of symbols only gives an empty name, and two headers can yield the same name.
        /// </summary>
        string BravobexToDbColumnName(string bravobexName)
        {
            if (string.IsNullOrEmpty(bravobexName))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < bravobexName.Length; i++)
            {
                var c = bravobexName[i];
                if (Char.IsLetterOrDigit(c))
                {
                    sb.Append(c);
                }
                else if (c == '_' || Char.IsWhiteSpace(c))
                {
                    sb.Append('_');
                }
            }

            return sb.ToString();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region DependencyProperties
        public bool IsInputValid
        {
            get { return (bool)GetValue(SAMappingEditor.IsInputValidProperty); }
            set { SetValue(SAMappingEditor.IsInputValidProperty, value); }
        }

        #endregion
    }
}
