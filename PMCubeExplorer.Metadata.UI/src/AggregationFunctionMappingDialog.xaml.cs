/*
 * Lets the user pair one attribute from the supplied list with an aggregation function taken from
 * DefaultAggregationFuntions.All. Both combo boxes use the window itself as their DataContext.
 * Each selection change re-checks whether OK may be pressed, and OK then closes the window.
 */
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Interaction logic for AggregationFunctionMappingDialog.xaml
    /// </summary>
    public partial class AggregationFunctionMappingDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Null until assigned; EnableButtonOK treats null as no attribute chosen.
        /// </summary>
        public SimpleAttribute Attribute { get; set; }
        public string AggregationFunction { get; set; }

        public AggregationFunctionMappingDialog(IEnumerable<SimpleAttribute> attributes)
        {
            InitializeComponent();
            AttributeNameComboBox.ItemsSource = attributes;
            AggregationFunctionComboBox.ItemsSource = DefaultAggregationFuntions.All;

            AggregationFunctionComboBox.DataContext = this;
            AttributeNameComboBox.DataContext = this;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// OK is enabled only when an attribute is set and the function name is neither null nor
        /// empty, so clearing either choice disables it again.
        /// </summary>
        private void EnableButtonOK()
        {
            if (Attribute == null || String.IsNullOrEmpty(AggregationFunction))
            {
                ButtonOK.IsEnabled = false;
            }
            else
            {
                ButtonOK.IsEnabled = true;
            }
        }

        private void AttributeNameComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EnableButtonOK();
        }

        private void AggregationFunctionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EnableButtonOK();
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
    }
}
