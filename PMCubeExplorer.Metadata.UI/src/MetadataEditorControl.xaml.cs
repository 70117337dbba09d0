/*
 * Edits one metadata container for a process-mining cube: the event, case and fact tables, their
 * attributes, the dimensions, the aggregation function mappings and a list of concept–attribute
 * pairs. BindMetadataContainer points the XAML controls at the current container, so every path
 * that replaces it (new, open, first concept added to a missing list) must call it again. The add
 * and remove handlers change the bound collections directly and rely on the bindings to refresh
 * the lists. The dialogs for concepts receive one flat list of all case and event dimensions and
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.Metadata.Cube;
using Microsoft.Win32;
using PMCubeExplorer.Metadata.UI.SemanticControls;

namespace PMCubeExplorer.Metadata.UI
{
    public partial class MetadataEditorControl : UserControl
    {
        /// <summary>
        /// Every handler reads this; replacing it without calling BindMetadataContainer leaves the
        /// controls editing the old container.
        /// </summary>
        private MetadataContainer Metadata { get; set; }

        /// <summary>
        /// Uses the "label|pattern" filter format, so the open and save dialogs show only .xml
        /// files.
        /// </summary>
        private readonly String METADATA_FILE_FILTER = "Meta data file|*.xml";

        public MetadataEditorControl()
        {
            InitializeComponent();
            // Binding in the constructor means handlers never meet a null container.
            SetNewMetadataContainer();
            // Each add button stays inactive until a type from this list is chosen.
            ComboBoxCaseTableNewAttributeType.ItemsSource = MetadataUtil.SupportedTypes();
            ComboBoxEventTableNewAttributeType.ItemsSource = MetadataUtil.SupportedTypes();
        }

        /// <summary>
        /// Text boxes and combo boxes get only a DataContext, so their XAML chooses the property.
        /// Lists get the live collections as ItemsSource, so handler adds and removes show up
        /// without rebinding.
        /// </summary>
        private void BindMetadataContainer()
        {
            // Event table
            TextBoxEventTableCaseId.DataContext = Metadata.Cube.EventTable;
            TextBoxEventTableId.DataContext = Metadata.Cube.EventTable;
            TextBoxEventTableName.DataContext = Metadata.Cube.EventTable;
            ListBoxEventTableAttributeNames.ItemsSource = Metadata.Cube.EventTable.Attributes;
            EventTableDimensionAttributeControl.Dimensions = this.Metadata.Cube.EventDimensions;
            EventTableDimensionAttributeControl.TableInfo = this.Metadata.Cube.EventTable;

            // Agg. functions
            ComboBoxDefaultClassifierAttribute.DataContext = Metadata.Cube;
            AggregationFunctionMappingListBox.ItemsSource = Metadata.Cube.EventTable.AggregationFunctions;

            // Case table
            TextBoxCaseTableId.DataContext = Metadata.Cube.CaseTable;
            TextBoxCaseTableName.DataContext = Metadata.Cube.CaseTable;
            TextBoxCaseTableFactId.DataContext = Metadata.Cube.CaseTable;
            ListBoxCaseTableAttributeNames.ItemsSource = Metadata.Cube.CaseTable.Attributes;


            // Fact table
            TextBoxFactTableId.DataContext = Metadata.Cube.FactTable;
            TextBoxFactTableName.DataContext = Metadata.Cube.FactTable;
            FactTableDimensionAttributeControl.Dimensions = this.Metadata.Cube.CaseDimensions;
            FactTableDimensionAttributeControl.TableInfo = this.Metadata.Cube.FactTable;

            // Ordering of activity instances/events
            ComboBoxOrderingAttribute.DataContext = Metadata.Cube;

            // Dimensions
            CaseDimensionControl.Dimensions = Metadata.Cube.CaseDimensions;
            EventDimensionControl.Dimensions = Metadata.Cube.EventDimensions;

            // Semantics

            ConceptListBox.ItemsSource = Metadata.Semantics;
        }


        private void ToolBarButtonNewClick(object sender, RoutedEventArgs e)
        {
            // Nothing is saved first; the old container is simply replaced.
            var result =
            MessageBox.Show("Are you sure you want to create new meta data? All unsaved changes will be lost!",
                "Create new meta data and discard changes?", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                SetNewMetadataContainer();
            }
        }

        private void SetNewMetadataContainer()
        {
            this.Metadata = new MetadataContainer();
            BindMetadataContainer();
        }


        private void ToolBarButtonOpenClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open meta data file";
            openFileDialog.Filter = METADATA_FILE_FILTER;
            // The dialog result is ignored; a cancelled dialog leaves FileName empty, and the
            // check below skips loading.
            openFileDialog.ShowDialog();

            if (!string.IsNullOrEmpty(openFileDialog.FileName))
            {
                try
                {
                    // Metadata is assigned only after loading returns, so a failed load keeps the
                    // current container and its bindings.
                    this.Metadata = MetadataManager.Instance.LoadFromXML(openFileDialog.FileName);
                    BindMetadataContainer();
                }
                catch (Exception ex)
                {
                    PMCubeExplorer.Commons.ExceptionDialog.ShowException(ex);
                }
            }
        }

        private void ToolBarSaveClick(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Save meta data file";
            saveFileDialog.Filter = METADATA_FILE_FILTER;
            saveFileDialog.ShowDialog();

            if (!string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                try
                {
                    // Errors are shown in a dialog and not rethrown; the container stays as it
                    // was.
                    MetadataManager.Instance.SaveToXML(saveFileDialog.FileName, this.Metadata);
                }
                catch (Exception ex)
                {
                    PMCubeExplorer.Commons.ExceptionDialog.ShowException(ex);
                }
            }
        }

        private void ButtonAddEventTableAttributeColumnName(object sender, RoutedEventArgs e)
        {
            string attributeName = TextBoxEventTableNewAttributeColName.Text;
            // A missing name or missing type is ignored without a message.
            if (!(string.IsNullOrEmpty(attributeName) || ComboBoxEventTableNewAttributeType.SelectedItem == null))
            {
                // Names are compared with ==, which is case-sensitive, so "Id" and "id" may both
                // be added.
                if (!this.Metadata.Cube.EventTable.Attributes.Any(item => item.Name == attributeName))
                {
                    this.Metadata.Cube.EventTable.Attributes.Add(new SimpleAttribute(attributeName) { Type = ComboBoxEventTableNewAttributeType.SelectedItem as String });
                    // Cleared only on success; after a duplicate the typed name stays for
                    // correction.
                    TextBoxEventTableNewAttributeColName.Text = String.Empty;
                }
                else
                {
                    MessageBox.Show("Attribute '" + attributeName + "' already defined.");
                }
            }
        }

        private void ButtonRemoveEventTableAttributeColumnName(object sender, RoutedEventArgs e)
        {
            // The as cast gives null when nothing is selected, and then nothing is removed.
            var attribute = ListBoxEventTableAttributeNames.SelectedItem as SimpleAttribute;
            if (attribute != null)
            {
                this.Metadata.Cube.EventTable.Attributes.Remove(attribute);
            }
        }

        private void ButtonRemoveCaseTableAttributeColumnName(object sender, RoutedEventArgs e)
        {
            var attribute = ListBoxCaseTableAttributeNames.SelectedItem as SimpleAttribute;
            if (attribute != null)
            {
                this.Metadata.Cube.CaseTable.Attributes.Remove(attribute);
            }
        }

        private void ButtonAddCaseTableAttributeColumnName(object sender, RoutedEventArgs e)
        {
            // Same rules as the event-table add: both a name and a type are needed, and names must
            // be unique by exact match.
            string attributeName = TextBoxCaseTableNewAttributeColName.Text;
            if (!(string.IsNullOrEmpty(attributeName) || ComboBoxCaseTableNewAttributeType.SelectedItem == null))
            {
                if (!this.Metadata.Cube.CaseTable.Attributes.Any(item => item.Name == attributeName))
                {
                    var newAttribute = new SimpleAttribute(attributeName);
                    newAttribute.Type = ComboBoxCaseTableNewAttributeType.SelectedItem as String;
                    this.Metadata.Cube.CaseTable.Attributes.Add(newAttribute);
                    TextBoxCaseTableNewAttributeColName.Text = String.Empty;
                }
                else
                {
                    MessageBox.Show("Attribute '" + attributeName + "' already defined.");
                }
            }
        }


        private void ButtonSelectOrderingAttributeName_Click(object sender, RoutedEventArgs e)
        {
            // The picker opens only if the event table has at least one attribute.
            if (this.Metadata.Cube.EventTable.Attributes.Count > 0)
            {
                var dialog = new ListSelectionDialog(this.Metadata.Cube.EventTable.Attributes, null);
                dialog.ShowDialog();

                var attribute = dialog.SelectedItem as IAttribute;
                // Closing the picker without a choice leaves the ordering attribute unchanged.
                if (attribute != null)
                {
                    this.Metadata.Cube.EventTable.OrderingAttribute = attribute;
                }
            }
        }


        private void ComboBoxOrderingAttribute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, as when another metadata container is bound, keeps the attribute.
            var attribute = ComboBoxOrderingAttribute.SelectedItem as IAttribute;
            if (attribute != null)
            {
                this.Metadata.Cube.EventTable.OrderingAttribute = attribute;
            }
        }


        private void ButtonRemoveAggregationFunctionMapping(object sender, RoutedEventArgs e)
        {
            if (AggregationFunctionMappingListBox.SelectedItem != null)
            {
                // The selected item is unboxed to the mapping pair, and that pair is removed from
                // the collection.
                this.Metadata.Cube.EventTable.AggregationFunctions.Remove(((KeyValuePair<SimpleAttribute, string>)AggregationFunctionMappingListBox.SelectedItem));
            }
        }


        private void ButtonAddAggregationFunctionMapping(object sender, RoutedEventArgs e)
        {
            // Attributes that already have a function are left out, so this dialog gives each
            // attribute at most one mapping. For example, with attributes A, B and C, where A is
            // mapped, it offers only B and C.
            var usedAttributes = new List<SimpleAttribute>();
            foreach (var mapping in this.Metadata.Cube.EventTable.AggregationFunctions)
            {
                usedAttributes.Add(mapping.Key);
            }

            var remainedAttributes = this.Metadata.Cube.EventTable.Attributes.Except(usedAttributes);

            var dialog = new AggregationFunctionMappingDialog(remainedAttributes);
            dialog.ShowDialog();
            // A mapping is added only if the dialog returns both an attribute and a non-empty
            // function.
            if (dialog.Attribute != null && !String.IsNullOrEmpty(dialog.AggregationFunction))
            {
                var mapping = new KeyValuePair<SimpleAttribute, string>(dialog.Attribute, dialog.AggregationFunction);
                this.Metadata.Cube.EventTable.AggregationFunctions.Add(mapping);
            }
        }

        #region concepts

        private void AddConceptButton_Click(object sender, RoutedEventArgs e)
        {
            var attributes = CollectAllAttributes();

            var dialog = new ConceptDialog(attributes, null);
            dialog.ShowDialog();

            if (dialog.Result != null) // add to list
            {
                // Semantics can be null here. A new collection is created and rebound, because
                // ConceptListBox would otherwise stay attached to the old null source.
                if (this.Metadata.Semantics == null)
                {
                    this.Metadata.Semantics = new System.Collections.ObjectModel.ObservableCollection<Tuple<IConcept, IAttribute>>();
                    BindMetadataContainer();
                }
                this.Metadata.Semantics.Add(dialog.Result);
            }
        }

        private void RemoveConceptButton_Click(object sender, RoutedEventArgs e)
        {
            var concept = ConceptListBox.SelectedItem as Tuple<IConcept, IAttribute>;

            if (concept != null)
            {
                this.Metadata.Semantics.Remove(concept);
            }
        }

        private void EditConceptButton_Click(object sender, RoutedEventArgs e)
        {
            var concept = ConceptListBox.SelectedItem as Tuple<IConcept, IAttribute>;

            if (concept != null)
            {
                var attributes = CollectAllAttributes();

                var dialog = new ConceptDialog(attributes, concept);
                dialog.ShowDialog();

                if (dialog.Result != null)
                {
                    // The edited pair is put back at the selected position, so the list keeps its
                    // order.
                    var index = ConceptListBox.SelectedIndex;
                    this.Metadata.Semantics.RemoveAt(index);
                    this.Metadata.Semantics.Insert(index, dialog.Result);
                }
            }
        }

        /// <summary>
        /// Order is case dimensions, case attributes, event dimensions, then event attributes. With
        /// 2 case dimensions and 3 case attributes, the first event dimension sits at index 5.
        /// Duplicates are not removed.
        /// </summary>
        private List<IAttribute> CollectAllAttributes()
        {
            var attributes = new List<IAttribute>(Metadata.Cube.CaseDimensions);
            attributes.AddRange(Metadata.Cube.CaseTable.Attributes);
            attributes.AddRange(Metadata.Cube.EventDimensions);
            attributes.AddRange(Metadata.Cube.EventTable.Attributes);
            return attributes;
        }

        #endregion
    }
}
