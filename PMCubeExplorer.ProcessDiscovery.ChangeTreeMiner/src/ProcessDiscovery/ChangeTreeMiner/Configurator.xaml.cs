/*
 * Code-behind of the WPF panel that edits ChangeTreeMinerSettings. It keeps one settings object
 * and an attribute-to-labels catalog. SetDataContext points the controls at whichever settings
 * object is current, so it must run again whenever Settings is replaced. Choosing an attribute
 * fills the list of available labels. The add, delete and user-defined label actions edit
 * NGramLabels, whose order is the n-gram sequence. The depth slider pushes its value to the
 * settings when a drag ends.
 */
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PMCubeExplorer.ProcessDiscovery.ChangeTreeMiner
{
    /// <summary>
    /// Interaction logic for Configurator.xaml
    /// </summary>
    public partial class Configurator : UserControl, IMinerConfigurator
    {
        #region Properties

        /// <summary>
        /// Maps each attribute to the labels it can take; never null after the constructor.
        /// </summary>
        private Dictionary<IAttribute, IEnumerable<string>> Labels { get; set; }

        private ChangeTreeMinerSettings ChangeTreeMinerSettings { get; set; }
        
        #endregion

        public Configurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            InitializeComponent();
            // A default settings object gives the bindings a source before any Settings value is
            // assigned.
            this.ChangeTreeMinerSettings = new ChangeTreeMinerSettings();

            // A null catalog becomes an empty one, so the combobox binds to an empty key set.
            Labels = labelCatalog ?? new Dictionary<IAttribute, IEnumerable<string>>();

            SetDataContext();
        }

        public AbstractMinerSettings Settings
        {
            get
            {
                return ChangeTreeMinerSettings;
            }
            set
            {
                // The controls are rebound so they show and edit the new object instead of the old
                // one.
                ChangeTreeMinerSettings = value as ChangeTreeMinerSettings;
                SetDataContext();
            }
        }

        #region Methods

        private void MaxTreeDepthInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoDialog("Max Tree Depth", "This parameter specifies the maximum depth of the change tree");
        }

        private void ShowInfoDialog(string title, string info)
        {
            MessageBox.Show(info, title, MessageBoxButton.OK);
        }

        /// <summary>
        /// The available-labels list box is bound to this control. The other inputs are bound to
        /// the settings object, and the combobox is filled with the catalog's attributes.
        /// </summary>
        private void SetDataContext()
        {
            MaxTreeDepthTextBox.DataContext = ChangeTreeMinerSettings;
            MaxTreeDepthSlider.DataContext = ChangeTreeMinerSettings;
            MaxTreeDepthCheckbox.DataContext = ChangeTreeMinerSettings;
            AttributeCombobox.ItemsSource = Labels.Keys;
            NGramLabelListBox.DataContext = this;
            SelectedNGramLabelsListBox.DataContext = ChangeTreeMinerSettings;
            UseNGramCheckbox.DataContext = ChangeTreeMinerSettings;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Only string items are added. Adding the same label twice is allowed, which lets an
            // event repeat within the n-gram.
            if (NGramLabelListBox.SelectedItem is string)
            {
                ChangeTreeMinerSettings.NGramLabels.Add((NGramLabelListBox.SelectedItem as string));
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The selected index is also used as the index into NGramLabels, so the list box must
            // show that collection in the same order; -1 (no selection) is skipped.
            int idx = SelectedNGramLabelsListBox.SelectedIndex;
            if (idx >= 0 && idx < SelectedNGramLabelsListBox.Items.Count)
            {
                ChangeTreeMinerSettings.NGramLabels.RemoveAt(idx);
            }
        }

        private void MaxTreeDepthSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Pushes the slider's current value into the bound MaxTreeDepth once dragging ends.
            BindingExpression bindingExpression = MaxTreeDepthSlider.GetBindingExpression(Slider.ValueProperty);
            bindingExpression.UpdateSource();
        }

        private void AttributeCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           var attribute = this.AttributeCombobox.SelectedItem as IAttribute;

           if (attribute != null)
           {
               // Shows the labels of the chosen attribute; a null selection leaves the list
               // unchanged.
               NGramLabelListBox.ItemsSource = Labels[attribute];
           }
           
        }

        private void UserDefinedLabel_Click(object sender, RoutedEventArgs e)
        {
            // Lets a label be typed that is not in the catalog; a null or empty result adds
            // nothing.
            string result = InputDialog.Show("Enter model label", "Enter model label");
            if (!string.IsNullOrEmpty(result))
            {
                ChangeTreeMinerSettings.NGramLabels.Add(result);
            }
        }
        #endregion
    }
}
