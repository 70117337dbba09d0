/*
 * Edits a single mapping of attribute name to DimensionLevel, starting from the pair passed in.
 * Both text boxes use the window as their DataContext, and the property setters raise
 * PropertyChanged. The level is picked in a DimensionLevelSelectionDialog built from the given
 * dimensions, and after OK the caller reads AttributeName and Level.
 */
using PMCubeExplorer.Metadata.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Interaction logic for DimensionAttributeDialog.xaml
    /// </summary>
    public partial class DimensionAttributeDialog : Window, INotifyPropertyChanged
    {
        private string _AttributeName;

        public string AttributeName
        {
            get { return _AttributeName; }
            // Raising PropertyChanged on every set tells listeners about values assigned in code,
            // such as a newly picked level.
            set { _AttributeName = value; OnPropertyChanged("AttributeName"); }
        }
        private DimensionLevel _Level;
        private ObservableCollection<Dimension> Dimensions { get; set; }

        public DimensionLevel Level
        {
            get { return _Level; }
            set { _Level = value; OnPropertyChanged("Level"); }
        }

        public DimensionAttributeDialog(KeyValuePair<string, DimensionLevel> mapping, ObservableCollection<Dimension> dimensions)
        {
            InitializeComponent();
            // A default pair leaves both values null, so OK stays disabled once EnableButtonOK
            // runs.
            AttributeName = mapping.Key;
            Level = mapping.Value;
            Dimensions = dimensions;
            BindData();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void BindData()
        {
            TextBoxDimensionAttributeName.DataContext = this;
            TextBoxSelectedDimensionLevel.DataContext = this;
        }

        private void ButtonSelect_Click(object sender, RoutedEventArgs e)
        {
            // If Selection comes back null, the current level is kept.
            DimensionLevelSelectionDialog dialog = new DimensionLevelSelectionDialog(Dimensions, false, false);
            dialog.ShowDialog();
            if (dialog.Selection != null)
            {
                // Because of the as cast, a selection that is not a DimensionLevel sets Level to
                // null, which then disables OK.
                Level = dialog.Selection as DimensionLevel;
            }
            EnableButtonOK();
        }

        private void EnableButtonOK()
        {
            // Same rule the calling control checks after the dialog closes: a non-empty name and a
            // non-null level.
            if (String.IsNullOrEmpty(AttributeName) || Level == null)
            {
                ButtonOK.IsEnabled = false;
            }
            else
            {
                ButtonOK.IsEnabled = true;
            }
        }

        private void TextBoxAttributeName_TextChanged(object sender, TextChangedEventArgs e)
        {
            EnableButtonOK();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog; Cancel and the close box leave DialogResult false.
            this.DialogResult = true;
        }
    }
}
