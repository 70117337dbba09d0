/*
 * A wizard page that maps staging-area columns to cube metadata attributes. On entering, it loads
 * metadata from an XML file and reads the staging-area schema from the selected database. It
 * builds a mapping from the two and shows the mapping's tables in a tree view. Toolbar buttons
 * then set or clear the target attribute of the selected column node, either through a pick-list
 * dialog or with fixed case/event id targets. The button handlers read the loaded metadata, so
 * they depend on the page having been entered first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using PMCubeExplorer.Database;
using PMCubeExplorer.Commons.UI;
using PMCubeExplorer.Commons.UI.Dialogs;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ETL.StagingArea;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Interaction logic for SASchemaToMetadataMappingEditor.xaml.
    /// </summary>
    public partial class SASchemaToMetadataMappingEditor : WizardPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Read when the page is entered to find the database plugin and build a connection
        /// provider, so it must be set before then.
        /// </summary>
        public IDatabaseSettings SelectedDatabase
        {
            get { return (IDatabaseSettings)GetValue(SelectedDatabaseProperty); }
            set { SetValue(SelectedDatabaseProperty, value); }
        }

        public static readonly DependencyProperty SelectedDatabaseProperty =
            DependencyProperty.Register("SelectedDatabase", typeof(IDatabaseSettings), typeof(SASchemaToMetadataMappingEditor), new PropertyMetadata(null));

        /// <summary>
        /// Read when the page is entered as the XML file to load; it defaults to an empty string.
        /// </summary>
        public string MetadataFilePath
        {
            get { return (string)GetValue(MetadataFilePathProperty); }
            set { SetValue(MetadataFilePathProperty, value); }
        }

        public static readonly DependencyProperty MetadataFilePathProperty =
            DependencyProperty.Register("MetadataFilePath", typeof(string), typeof(SASchemaToMetadataMappingEditor), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Set when the page is entered; the attribute buttons read its Cube for the lists they
        /// offer.
        /// </summary>
        private MetadataContainer Metadata { get; set; }

        private StagingAreaToMetadataMapping _Mapping;
        public StagingAreaToMetadataMapping Mapping
        {
            get { return _Mapping; }
            // Raising PropertyChanged lets bindings on this page pick up the newly built mapping.
            set { _Mapping = value; OnPropertyChanged("Mapping"); }
        }

        public SASchemaToMetadataMappingEditor()
        {
            InitializeComponent();
        }

        private void WizardPage_Enter(object sender, System.Windows.RoutedEventArgs e)
        {
            // Dependency property values are copied into locals on the UI thread so the work
            // lambda can use them without calling GetValue from another thread.
            var metadataFilePath = MetadataFilePath;
            var selectedDatabase = SelectedDatabase;
            BusyIndicator.Execute(() =>
            {
                Metadata = MetadataManager.Instance.LoadFromXML(metadataFilePath);
                // The plugin is chosen by exact runtime type equality with PluginType, so a
                // subclass of that type does not match.
                IDatabasePlugin dbPlugin = PluginManager.Instance.GetPlugins<IDatabasePlugin>().FirstOrDefault(item => item.GetType() == selectedDatabase.PluginType);
                var connProvider = dbPlugin.BuildConnectionProvider(selectedDatabase);
                var readSaSchema = StagingAreaManager.Instance.ReadStagingAreaSchema(connProvider);
                Mapping = new StagingAreaToMetadataMapping(readSaSchema, Metadata);
                // The tree view belongs to the UI thread, so its ItemsSource is assigned through
                // the dispatcher.
                Application.Current.Dispatcher.Invoke(
                    new Action(() => StagingAreaSchemaTreeView.ItemsSource = Mapping.Tables));
            }, true);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from turning the call into a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            UiUtil.ToolBar_Loaded(sender, e);
        }

        private void StagingAreaSchemaTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // Table nodes and an empty selection give null here, so target buttons are enabled
            // only while a column node is selected.
            TargetAttributeToolBarPanel.IsEnabled = GetSelectedItem() != null;
        }

        private void CaseDimensionAttributeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectAttribute(Metadata.Cube.CaseDimensions, "Case dimension");
        }

        private void SimpleCaseAttributeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectAttribute(Metadata.Cube.CaseTable.Attributes, "Simple case attribute");
        }

        private void CaseIdButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selected = GetSelectedItem();
            if (selected != null)
            {
                // A column marked as case id gets a fixed target item instead of a chosen
                // attribute, and IsSelected flags it as mapped.
                selected.TargetMetadataAttribute = new CaseIdTargetItem();
                selected.IsSelected = true;
            }
        }

        private void EventDimensionAttributeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectAttribute(Metadata.Cube.EventDimensions, "Event dimension");
        }

        private void SimpleEventAttributeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectAttribute(Metadata.Cube.EventTable.Attributes, "Simple event attribute");
        }

        private void EventIdButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selected = GetSelectedItem();
            if (selected != null)
            {
                selected.TargetMetadataAttribute = new EventIdTargetItem();
                selected.IsSelected = true;
            }
        }

        private void RemoveButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selected = GetSelectedItem();
            if (selected != null)
            {
                // Clearing the target and IsSelected together returns the column to the unmapped
                // state.
                selected.TargetMetadataAttribute = null;
                selected.IsSelected = false;
            }
        }

        /// <summary>
        /// Shows the attributes in a list dialog titled with the caption and displayed by their
        /// Name property. If the dialog closes with no item chosen, nothing changes. Otherwise the
        /// chosen attribute becomes the target of the column that is selected after the dialog
        /// closes.
        /// </summary>
        private void SelectAttribute(IEnumerable<IAttribute> attributes, string caption)
        {
            var dlg = new PMCubeExplorer.Commons.ListSelectionDialog(attributes.ToList(), "Name")
            {
                Title = caption
            };
            dlg.ShowDialog();
            if (dlg.SelectedItem != null)
            {
                var selected = GetSelectedItem();
                if (selected != null)
                {
                    var targetAttribute = new StagingAreaToMetadataMappingTargetItem();
                    // The "as" cast leaves Attribute null if the dialog returns an item that is
                    // not an IAttribute.
                    targetAttribute.Attribute = dlg.SelectedItem as IAttribute;
                    selected.TargetMetadataAttribute = targetAttribute;
                    selected.IsSelected = true;
                }
            }
        }

        private StagingAreaToMetadataMappingColumnItem GetSelectedItem()
        {
            // Returns null when nothing is selected or when the selected node is not a column
            // item.
            return StagingAreaSchemaTreeView.SelectedItem as StagingAreaToMetadataMappingColumnItem;
        }
    }
}
