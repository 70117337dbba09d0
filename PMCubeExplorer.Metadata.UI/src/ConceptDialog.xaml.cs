/*
 * A modal window that lets the user pair a concept (a timestamp or a role) with one attribute and
 * returns that pair. The constructor fills both combo boxes and restores an earlier pair if one is
 * given. Picking a concept redraws the settings area below it. OK stores the pair in Result and
 * closes the window; closing any other way leaves Result null.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.Metadata.Concept;
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;


namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Interaction logic for ConceptDialog.xaml
    /// </summary>
    public partial class ConceptDialog : Window
    {
        public Tuple<IConcept, IAttribute> Result { get; private set; }

        public ConceptDialog(IEnumerable<IAttribute> allAttributes, Tuple<IConcept, IAttribute> selectedItem)
        {
            InitializeComponent();

            AttributeComboBox.ItemsSource = allAttributes;
            List<IConcept> concepts = InitConcepts();
            ConceptComboBox.ItemsSource = concepts;

            // For an earlier pair, the matching fresh concept is swapped for the caller's own
            // instance, matched by Name. This lets SelectedItem find it by reference and keeps the
            // edits it already carries.
            if (selectedItem != null)
            {
                AttributeComboBox.SelectedItem = selectedItem.Item2;
                for (int i = 0; i < concepts.Count; i++)
                {
                    if (selectedItem.Item1.Name == concepts[i].Name)
                    {
                        concepts.RemoveAt(i);
                        concepts.Insert(i, selectedItem.Item1);
                        break;
                    }
                }
                ConceptComboBox.SelectedItem = selectedItem.Item1;
            }
            else
            {
                // With no earlier pair, the first attribute and the first concept (Timestamp) are
                // preselected.
                AttributeComboBox.SelectedIndex = 0;
                ConceptComboBox.SelectedIndex = 0;
            }
        }

        private List<IConcept> InitConcepts()
        {
            return new List<IConcept>()
            {
                new Timestamp(),
                new Role()
            };
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            Result = new Tuple<IConcept, IAttribute>(ConceptComboBox.SelectedItem as IConcept, AttributeComboBox.SelectedItem as IAttribute);
            this.Close();
        }

        /// <summary>
        /// Only Timestamp has a settings editor. It gets the selected instance itself, so edits
        /// change the concept that OK returns. A Role leaves the grid empty.
        /// </summary>
        private void ConceptComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ConceptSettingsGrid.Children.Clear();

            if (ConceptComboBox.SelectedItem is Timestamp)
            {
                ConceptSettingsGrid.Children.Add(new SemanticControls.TimestampControl(ConceptComboBox.SelectedItem as Timestamp));
            }
        }
    }
}
