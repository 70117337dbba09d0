/*
 * Lets the user map a CSV file's header columns to a staging-area table. Init reads the header
 * with the given options and, if it yields any names, builds a new CsvToStagingAreaMapping with
 * one selected, string-typed item per column. The column list, table name and drop flag controls
 * get this control as DataContext. IsInputValid is recomputed from the table name on each property
 * change of the mapping, so it stays false until a non-empty name is entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Interaction logic for SAMappingEditor.xaml
    /// </summary>
    public partial class SAMappingEditor : UserControl, INotifyPropertyChanged, IDataSourceToStagingAreaMappingEditor
    {
        /// <summary>
        /// Registered with default false so bindings can react to it; it changes only in
        /// ViewModel_PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsInputValidProperty
           = DependencyProperty.Register("IsInputValid",
                                  typeof(bool),
                                  typeof(SAMappingEditor),
                                  new PropertyMetadata(false));

        CsvToStagingAreaMapping _CsvMapping;
        public CsvToStagingAreaMapping CsvMapping
        {
            get { return _CsvMapping; }
            set 
            {
                _CsvMapping = value;
                OnPropertyChanged("CsvMapping");
            }
        }

        #region IDataSourceMappingEditor Members

        public IDataSourceToStagingAreaMapping Mapping
        {
            get { return CsvMapping; }
        }



        #endregion

        public SAMappingEditor()
        {
            InitializeComponent();

            InitDataContext();
        }

        void InitDataContext()
        {
            // DataContext is this control, whose CsvMapping property raises PropertyChanged when
            // InitViewModel replaces the mapping.
            CsvColumnsListBox.DataContext = this;

            TableNameTextBox.DataContext = this;
            DropTableCheckBox.DataContext = this;
        }

        public void Init(string filePath, IDataSourceOptions options)
        {
            var columnNames = GetCsvColumnNames(filePath, options);
            // A null or empty header leaves the previous mapping in place; if no Init call has
            // succeeded, CsvMapping stays null.
            if (columnNames != null && columnNames.Any())
            {
                InitViewModel(columnNames);
            }
        }

        IEnumerable<string> GetCsvColumnNames(string file, IDataSourceOptions options)
        {
            var csvReader = new CSVReader(file, options as CsvOptions);
            string[] csvRow = csvReader.ReadHeader();
            return csvRow;
        }

        /// <summary>
        /// 初始化视图模型对象
        /// </summary>
        /// <param name="columnNames"></param>
        void InitViewModel(IEnumerable<string> columnNames)
        {
            CsvMapping = new CsvToStagingAreaMapping();

            // The constructor has already set TableName, and adding items below raises no mapping
            // PropertyChanged. IsInputValid is therefore not recomputed until a mapping property
            // such as TableName is set.
            CsvMapping.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);

            foreach (string columnName in columnNames)
            {
                var item = new CsvToStagingAreaMappingItem();
                item.CsvColumnName = columnName;
                item.IsSelected = true;
                // Every column starts with the database type derived from the System.String type
                // name and a name cleaned by CsvToDbColumnName.
                item.DatabaseAttribute = new PMCubeExplorer.ETL.DatabaseAttribute(
                    CsvToDbColumnName(columnName),
                    SchemaGenerator.GetDatabaseType(typeof(string).ToString()),
                    false);
                CsvMapping.Items.Add(item);
            }
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsInputValid = !string.IsNullOrEmpty(CsvMapping.TableName);
        }

        /// <summary>
        /// Keeps letters and digits, turns underscores and whitespace into underscores and drops
        /// anything else. For example "Order Date (UTC)" becomes "Order_Date_UTC", and a name made
        /// only of punctuation yields an empty string.
        /// </summary>
        string CsvToDbColumnName(string csvName)
        {
            if (string.IsNullOrEmpty(csvName))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < csvName.Length; i++)
            {
                var c = csvName[i];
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
