/*
 * Code-behind for the main ribbon window. Ribbon buttons and menu items call commands, open
 * dialogs, or queue operations on OperationManager's levels and run them inside the main progress
 * indicator. Dockable view panes are kept in step with visibility flags on the ApplicationState
 * singleton, in both directions. On load it configures log4net, initializes plugins and
 * connections, and builds one hidden "Visualization" tab per process model type found among style
 * operation plugins. ShowContextualTabItem, HideContextualTabItems and ActivateStyleOperation read
 * the dictionaries that InitContextualTabs creates, so they fail with a null reference if called
 * before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Fluent;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Icons;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.MainV3.Controls.Documents;
using PMCubeExplorer.MainV3.Dialogs;
using PMCubeExplorer.MainV3.Import;
using PMCubeExplorer.MainV3.Operation;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.OlapServer;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.VisualizationV3;
using PMCubeExplorer.VisualizationV3.Style;
using Xceed.Wpf.AvalonDock.Layout;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.Database.Ui;
using PMCubeExplorer.Database;
using log4net;
using PMCubeExplorer.MainV3.Toolbox;
using PMCubeExplorer.ETL.UI.Windows;
using PMCubeExplorer.ETL.UI.Wizards;

namespace PMCubeExplorer.MainV3
{
    /// <summary>
    /// Interaktionslogik fü¼r MainWindow.xaml
    /// </summary>
    public partial class MainWindow :RibbonWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the connection dialog modally and ignores its result: whatever the user does, the
        /// ribbon switches to the OLAP tab through UiUtil.ExecUi once the dialog closes.
        /// </summary>
        private void ConnectButton_Click( object sender, RoutedEventArgs e )
        {
            ConnectionDialog dialog = new ConnectionDialog(this);
            dialog.ShowDialog();
            UiUtil.ExecUi(() => MainRibbon.SelectedTabItem = OlapRibbonTab);
        }


        /// <summary>
        /// Tries the path from the LogConfigPath setting first. If that file does not exist, or
        /// constructing the FileInfo throws (for example on an empty or malformed path), it falls
        /// back to GetDefaultConfigFile. Configure is then called with whichever FileInfo resulted.
        /// </summary>
        private void SetupLog4Net()
        {
            FileInfo configFile = null;
            try
            {
                configFile = new FileInfo(Properties.Settings.Default.LogConfigPath);
                if (!configFile.Exists)
                {
                    configFile = GetDefaultConfigFile();
                }
            }
            catch (Exception)
            {
                configFile = GetDefaultConfigFile();
            }
            log4net.Config.XmlConfigurator.Configure(configFile);
        }


        /// <summary>
        /// The relative name is resolved against the process's current working directory, not the
        /// executable's folder.
        /// </summary>
        private FileInfo GetDefaultConfigFile()
        {
            return new FileInfo("Log4Net.config");
        }

        /// <summary>
        /// Logging is configured before InitApplication, so anything logged during plugin and
        /// connection loading already uses the loaded configuration.
        /// </summary>
        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            SetupLog4Net();
            InitApplication();
        }

       

        /// <summary>
        /// Marks the main progress indicator indeterminate and busy before handing plugin and
        /// connection loading to its Execute, since no step count is given for this work. The
        /// consolidation plugin list is written to ApplicationState through UiUtil.ExecUi rather
        /// than directly.
        /// </summary>
        private void  InitApplication()
        {
            MainProgressIndicator.IsIndeterminate = true;
            MainProgressIndicator.IsBusy = true;
            MainProgressIndicator.Execute( () =>
                {
                    ProcessDiscoveryCommands.InitPlugins();
                    DatabaseCommands.InitPlugins();
                    DatabaseCommands.LoadConnections();
                    DiffCommands.InitPlugins();
                    UiUtil.ExecUi(() => ApplicationState.Instance.ConsolidationPlugins = PluginManager.Instance.GetPlugins<IConsolidationPlugin>());
                });
            // Contextual tabs are built from the style operation plugins PluginManager knows at
            // this point. ShowInInformationView is registered so visualization code can push
            // content into the information pane.
            InitContextualTabs();
            VisualizationV3.VisualizationUtil.Instance.RegisterOpenInViewCallback(ShowInInformationView);
            // The information pane starts hidden; ShowInInformationView reveals it once it
            // receives content.
            InformationView.IsVisible = false;
        }

        private void MainToolBar_Loaded( object sender, RoutedEventArgs e )
        {
            PMCubeExplorer.Commons.UI.UiUtil.ToolBar_Loaded(sender, e);
        }

        /// <summary>
        /// Builds an OLAP operation for the current cube and sizes the progress indicator from
        /// OperationManager's estimate for it. Inside Execute, the operation is queued on the OLAP
        /// level and every queued OLAP operation is run; the results tab is then activated.
        /// Exceptions thrown directly in this method, such as from the constructor or
        /// GetMaxProgress, are shown in an exception dialog.
        /// </summary>
        private void OlapQueryButton_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                DefaultOlapOperation op = new DefaultOlapOperation(ApplicationState.Instance.Cube);
                MainProgressIndicator.Reset(OperationManager.Instance.GetMaxProgress(op));
                MainProgressIndicator.Execute( () =>
                    {
                        OperationManager.Instance.OlapOperationLevel.AddOperation(op);
                        OperationManager.Instance.ExecuteOlapOperations();
                    });

                OlapResultsTab.IsActive = true;
            }
            catch( Exception ex )
            {
                ExceptionDialog.ShowException(ex);
            }

        }

        /// <summary>
        /// Runs the last-used connection inside Execute, passing the indicator itself to the
        /// command, then switches the ribbon to the OLAP tab through UiUtil.ExecUi.
        /// </summary>
        private void QuickConnectButton_Click( object sender, RoutedEventArgs e )
        {
            MainProgressIndicator.Execute(()=>
                {
                DatabaseCommands.ConnectToLastUsedConnection( MainProgressIndicator );
                UiUtil.ExecUi(()=> MainRibbon.SelectedTabItem = OlapRibbonTab);});
        }

        /// <summary>
        /// Wraps the control in a new LayoutDocument, appends it to the document container and
        /// activates it. The callback, if given, receives the document's IsActive value on every
        /// change of active state. It is attached before IsActive is set, so the activation at the
        /// end reaches it too.
        /// </summary>
        public void AddDocument( UIElement userControl, String title, ActiveChangedCallback callback = null )
        {
		    LayoutDocument document = new LayoutDocument();
            if (callback != null)
            {
                document.IsActiveChanged += (_, _) => callback(document.IsActive);
            }
            document.Content = userControl;
            document.Title = title;
            DocumentContainer.Children.Add(document);
            document.IsActive = true;
        }

        private void OpenSettingsDialogButton_Click( object sender, RoutedEventArgs e )
        {
            SettingsDialog dialog = new SettingsDialog();
            dialog.ShowDialog();
        }

        private void OpenMetadataEditor_Click( object sender, RoutedEventArgs e )
        {
            MetadataCommands.OpenEditor();
        }

        /// <summary>
        /// Handles the matrix overview toggle. On the first check, the document is built once and
        /// stored in ApplicationState.MatrixView. Later checks reinsert that same instance, so its
        /// binding and event handlers are never attached twice. Unchecking removes it from the
        /// container but keeps the instance.
        /// </summary>
        private void ShowMatrixViewToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if( ShowMatrixViewToggleButton.IsChecked == true)
            {
                // avoid double initalization
                if( ApplicationState.Instance.MatrixView == null )
                {
                    ApplicationState.Instance.MatrixView = new LayoutDocument();
                    ResultCellOverviewControl matrixControl = new ResultCellOverviewControl();
                    // Binding to ResultCube.Cells with ApplicationState as source lets the control
                    // follow whichever result cube ApplicationState currently holds, rather than a
                    // fixed cube.
                    Binding binding = new Binding();
                    binding.Source = ApplicationState.Instance;
                    binding.Path = new PropertyPath( "ResultCube.Cells" );
                    matrixControl.SetBinding( ResultCellOverviewControl.CellsProperty, binding );
                    ApplicationState.Instance.MatrixView.Content = matrixControl;
                    ApplicationState.Instance.MatrixView.Title = "Model Overview";
                    // Closing the document from its tab unchecks the toggle, so the button and the
                    // document's presence stay consistent.
                    ApplicationState.Instance.MatrixView.Closed += ( _, _ ) => ShowMatrixViewToggleButton.IsChecked = false;
                    ApplicationState.Instance.MatrixView.IsActiveChanged += ( _, _ ) => ShowOrHideContextualTabsForMatrixView();
                }
                // Inserts at index 2, or at the end when there are fewer than two children. With 0
                // children it goes to index 0, with 1 child to index 1, and with 5 children to
                // index 2, making it the third document.
                DocumentContainer.InsertChildAt( Math.Min( 2, DocumentContainer.Children.Count ), ApplicationState.Instance.MatrixView );
                ApplicationState.Instance.MatrixView.IsActive = true;

            }
            else
            {
                DocumentContainer.RemoveChild( ApplicationState.Instance.MatrixView );
            }
        }

        /// <summary>
        /// Called from the matrix document's IsActiveChanged handler, so MatrixView is non-null
        /// here. The tab for the result cube's model type is shown only while the matrix view is
        /// active and a result cube exists; otherwise every contextual tab is hidden.
        /// </summary>
        internal void ShowOrHideContextualTabsForMatrixView()
        {
            if( ApplicationState.Instance.MatrixView.IsActive && 
                ApplicationState.Instance.ResultCube != null )
            {
                ShowContextualTabItem( ApplicationState.Instance.ResultCube.GetProcessModelType() );
            }
            else
            {
                HideContextualTabItems();
            }
        }

        /// <summary>
        /// The sender is cast with "as", so a sender that is not a Button reaches OpenContextMenu
        /// as null.
        /// </summary>
        private void ViewsButton_Click( object sender, RoutedEventArgs e )
        {
            UiUtil.OpenContextMenu(sender as System.Windows.Controls.Button);
        }

        /// <summary>
        /// The six pane pairs below share one pattern. The menu handler copies the flag from
        /// ApplicationState to the pane, and the pane's IsVisibleChanged handler copies it back.
        /// The menu handlers read the flag, not the menu item's state, so the flag must already
        /// hold the new value when they run. The null checks cover events that arrive while the
        /// named pane field is still null.
        /// </summary>
        private void ProcessDiscoveryViewMenuItem_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if( ProcessDiscoveryView != null)
                ProcessDiscoveryView.IsVisible = ApplicationState.Instance.IsProcessDiscoveryViewVisible;
        }

        /// <summary>
        /// Pane-to-flag direction: closing or showing the pane by docking actions updates the flag.
        /// </summary>
        private void ProcessDiscoveryView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsProcessDiscoveryViewVisible = ProcessDiscoveryView.IsVisible;
        }

        private void ClassifierViewMenuItem_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if (ClassifierView != null)
                ClassifierView.IsVisible = ApplicationState.Instance.IsClassifierViewVisible;
        }

        private void ClassifierView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsClassifierViewVisible = ClassifierView.IsVisible;
        }

        private void HistoryViewMenuItem_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if( HistoryView != null)
                HistoryView.IsVisible = ApplicationState.Instance.IsHistoryViewVisible;
        }

        private void HistoryView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsHistoryViewVisible = HistoryView.IsVisible;
        }

        private void RollupViewMenuItem_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if (RollupView != null)
                RollupView.IsVisible = ApplicationState.Instance.IsRollupViewVisible;
        }

        private void RollupView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsRollupViewVisible = RollupView.IsVisible;
        }

        private void SliceViewMenuItem_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if( SliceView != null)
                SliceView.IsVisible = ApplicationState.Instance.IsSliceViewVisible;
        }

        private void SliceView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsSliceViewVisible = SliceView.IsVisible;
        }

        private void ProjectionViewMenuItem_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if (ProjectionView != null)
                ProjectionView.IsVisible = ApplicationState.Instance.IsProjectionViewVisible;
        }

        private void ProjectionView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsProjectionViewVisible = ProjectionView.IsVisible;
        }

        /// <summary>
        /// Same pattern for the information pane; ShowInInformationView also changes its
        /// visibility.
        /// </summary>
        private void InformationViewCheckBox_CheckedChanged( object sender, RoutedEventArgs e )
        {
            if (InformationView != null)
                InformationView.IsVisible = ApplicationState.Instance.IsInformationViewVisible;
        }

        private void InformationView_IsVisibleChanged( object sender, EventArgs e )
        {
            ApplicationState.Instance.IsInformationViewVisible = InformationView.IsVisible;
        }

        /// <summary>
        /// A null content hides and deactivates the pane; any other content shows and activates it.
        /// When IsVisible changes, InformationView_IsVisibleChanged copies the new value into
        /// ApplicationState's flag.
        /// </summary>
        public void ShowInInformationView( UserControl content )
        {
            InformationView.Content = content;
            InformationView.IsVisible = content != null;
            InformationView.IsActive = content != null;
        }

        /// <summary>
        /// Ribbon menu items carry consolidation plugin instances as their Header; any other header
        /// is ignored. If the configurator is not a UserControl, the cast yields null and the
        /// dialog receives null content. The plugin is attached to the dialog through its Plugin
        /// property.
        /// </summary>
        private void ConsolidationRibbonMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Fluent.MenuItem item = sender as Fluent.MenuItem;
            if( item != null  )
            {
                IConsolidationPlugin plugin = item.Header as IConsolidationPlugin;
                if( plugin != null )
                {
                    UserControl userControlContent = plugin.GetConfigurator( ApplicationState.Instance.LabelCatalog) as UserControl;
                    new ConsolidationDialog(this, userControlContent, plugin.Name) { Plugin = plugin }.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Same flow for event log action plugins, except the plugin's Label is passed instead of
        /// Name.
        /// </summary>
        private void FilterRibbonMenuItem_Click( object sender, RoutedEventArgs e )
        {
            Fluent.MenuItem item = sender as Fluent.MenuItem;
            if (item != null)
            {
                IEventLogActionPlugin plugin = item.Header as IEventLogActionPlugin;
                if (plugin != null)
                {
                    UserControl userControlContent = plugin.GetConfigurator(ApplicationState.Instance.LabelCatalog) as UserControl;
                    new EventLogActionDialog(this, userControlContent, plugin.Label) { Plugin = plugin }.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The progress indicator is fetched through UiUtil rather than using the
        /// MainProgressIndicator field directly.
        /// </summary>
        private void PreviewCountButton_Click( object sender, RoutedEventArgs e)
        {
            DataSelectionCommands.PreviewCount( UiUtil.GetMainProgressIndicator() );
        }

        private void EnhanceWaitingTimesButton_Click( object sender, RoutedEventArgs e)
        {
            TimeEnhancementDialog dialog = new TimeEnhancementDialog();
            dialog.ShowDialog();
        }

        /// <summary>
        /// The operation is queued before the progress call. GetMaxProgress is evaluated as an
        /// argument after AddOperation, so the new operation is already on the conformance level
        /// when the estimate is made.
        /// </summary>
        private void CalculateFitnessButton_Click( object sender, RoutedEventArgs e )
        {
            CalculateFitnessOperation op = new CalculateFitnessOperation();
            OperationManager.Instance.ConformanceCheckingOperationLevel.AddOperation(op);
            UiUtil.MainProgressIndicatorExec(() =>
                    {
                        OperationManager.Instance.ExecuteConformanceCheckingOperations();
                    }, OperationManager.Instance.GetMaxProgress(typeof(IConformanceCheckingOperation)));
        }

        /// <summary>
        /// Does nothing unless a reference cell exists and carries a process model. That model
        /// becomes the target the operation checks fitness against.
        /// </summary>
        private void CalculatedFitnessToSelectedCell_Click( object sender, RoutedEventArgs e )
        {
            if( ApplicationState.Instance.ReferenceCell != null && 
                ApplicationState.Instance.ReferenceCell.ProcessModel != null )
            {
                CalculateFitnessToSelectedCellOperation op = new CalculateFitnessToSelectedCellOperation(ApplicationState.Instance.ReferenceCell.ProcessModel);
                OperationManager.Instance.ConformanceCheckingOperationLevel.AddOperation(op);
                UiUtil.MainProgressIndicatorExec(() =>
                {
                    OperationManager.Instance.ExecuteConformanceCheckingOperations();
                }, OperationManager.Instance.GetMaxProgress(typeof(IConformanceCheckingOperation)));
            }
        }

        /// <summary>
        /// Same queue-and-run flow as above, with the target model taken from ProcessModelImporter.
        /// A null import result skips everything.
        /// </summary>
        private void CalculateFitnessToExternalModel_Click( object sender, RoutedEventArgs e )
        {
            AbstractProcessModel processModel = ProcessModelImporter.Import<AbstractProcessModel>();
            if( processModel != null )
            {
                CalculateFitnessToSelectedCellOperation op = new
                CalculateFitnessToSelectedCellOperation( processModel );
                OperationManager.Instance.ConformanceCheckingOperationLevel.AddOperation(op);
                UiUtil.MainProgressIndicatorExec(() =>
                {
                    OperationManager.Instance.ExecuteConformanceCheckingOperations();
                }, OperationManager.Instance.GetMaxProgress(typeof(IConformanceCheckingOperation)));
            }
        }

        /// <summary>
        /// Queues a clear operation on the consolidation level, then runs that level with a
        /// progress maximum estimated over IConsolidationOperation.
        /// </summary>
        private void ClearConsolidationButton_Click( object sender, RoutedEventArgs e )
        {
            OperationManager.Instance.ConsolidationOperationLevel.AddOperation(new ClearConsolidationOperation());
            UiUtil.MainProgressIndicatorExec(() =>
            {
                OperationManager.Instance.ExecuteConsolidationOperation();
            }, OperationManager.Instance.GetMaxProgress(typeof(IConsolidationOperation)));
        }

        /// <summary>
        /// Maps each process model type to its contextual ribbon tab; null until InitContextualTabs
        /// runs.
        /// </summary>
        private Dictionary<Type, RibbonTabItem> ContextualTabs { get; set; }

        /// <summary>
        /// For each process model type, maps an operation group name to the toggle buttons
        /// CreateButton made for that group.
        /// </summary>
        private Dictionary<Type, Dictionary<string, List<ToggleButton>>> StyleOpButtons { get; set; }

        /// <summary>
        /// Makes one collapsed tab per distinct ModelType, one group box per distinct
        /// OperationGroup within it, and one button per plugin. For plugins (A,"Color"),
        /// (A,"Color"), (A,"Layout") and (B,"Color"), this gives two tabs. A's tab has a Color
        /// group with two buttons and a Layout group with one; B's tab has a Color group with one
        /// button. Distinct keeps Dictionary.Add from receiving duplicate keys.
        /// </summary>
        private void InitContextualTabs()
        {
            ContextualTabs = new Dictionary<Type, RibbonTabItem>();
            StyleOpButtons = new Dictionary<Type, Dictionary<string, List<ToggleButton>>>();
            foreach (Type processModelType in
                PluginManager.Instance.GetPlugins<IStyleOperationPlugin>().Select(plugin => plugin.ModelType).Distinct())
            {
                // add entry to button dictionary
                StyleOpButtons.Add(processModelType, new Dictionary<string, List<ToggleButton>>());

                // init tab for process model
                RibbonTabItem modelTab = new RibbonTabItem();
                modelTab.Header = "Visualization";
                modelTab.Group = processModelGroup;
                modelTab.Visibility = Visibility.Collapsed;
                MainRibbon.Tabs.Add(modelTab);

                // create groups for model
                foreach(string operationGroup in
                    PluginManager.Instance.GetPlugins<IStyleOperationPlugin>().Where(plugin => plugin.ModelType == processModelType).Select(plugin => plugin.OperationGroup).Distinct())
                {
                    RibbonGroupBox group = new RibbonGroupBox { Header = operationGroup };

                    foreach( IStyleOperationPlugin plugin in 
                        PluginManager.Instance.GetPlugins<IStyleOperationPlugin>().Where(plugin => plugin.ModelType == processModelType && plugin.OperationGroup == operationGroup) )
                    {
                        group.Items.Add(CreateButton(plugin));    
                    }

                    modelTab.Groups.Add(group);
                }
                ContextualTabs.Add(processModelType, modelTab);
            }
        }

        /// <summary>
        /// Needs StyleOpButtons to already hold an entry for plugin.ModelType, which
        /// InitContextualTabs adds before building that type's groups. The group's list is created
        /// on its first button.
        /// </summary>
        private ToggleButton CreateButton(IStyleOperationPlugin plugin)
        {
            ToggleButton button = new ToggleButton();
            button.Header = plugin.Label;
            button.Size = RibbonControlSize.Large;
            button.LargeIcon = IconUtil.GetIcon(plugin.IconResourceName);
            button.Tag = plugin;
            
            if (!StyleOpButtons[plugin.ModelType].ContainsKey( plugin.OperationGroup ))
            {
                StyleOpButtons[plugin.ModelType].Add( plugin.OperationGroup, new List<ToggleButton>() );
            }
            StyleOpButtons[plugin.ModelType][plugin.OperationGroup].Add(button);

            // Checking the button activates a fresh operation from plugin.CreateOperation, and
            // unchecking deactivates by OperationType. Afterwards every button for this model
            // type, across all groups, reloads its check state from VisualizationManager. Any
            // operation the manager turned on or off as a side effect therefore shows up on its
            // button.
            button.Click += ( _, _ ) =>
                                {
                                    if (button.IsChecked == true)
                                    {
                                        VisualizationManager.Instance.ActivateOp(plugin.ModelType, plugin.CreateOperation());
                                    }
                                    else
                                    {
                                        VisualizationManager.Instance.DeactivateOp(plugin.ModelType, plugin.OperationType);
                                    }

                                    // sync the check state of all buttons with the active operations
                                    foreach (IEnumerable<ToggleButton> buttons in this.StyleOpButtons[plugin.ModelType].Values)
                                    {
                                        foreach (var opButton in buttons)
                                        {
                                            IStyleOperationPlugin p = opButton.Tag as IStyleOperationPlugin;
                                            if (p != null)
                                            {
                                                opButton.IsChecked = VisualizationManager.Instance.IsOpActive(plugin.ModelType, p.OperationType);
                                            }
                                        }
                                    }
                                };
            return button;
        }

        /// <summary>
        /// Hides every contextual tab, then shows and selects the one for the given type. An
        /// unknown type leaves them all hidden, and a null type makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public void ShowContextualTabItem( Type processModelType )
        {
            HideContextualTabItems();
            if (ContextualTabs.ContainsKey(processModelType))
            {
                ContextualTabs[processModelType].Visibility = Visibility.Visible;
                MainRibbon.SelectedTabItem = ContextualTabs[processModelType];
            }
        }

        /// <summary>
        /// Only collapses the tabs; the ribbon's selected tab is not changed here.
        /// </summary>
        public void HideContextualTabItems()
        {
            foreach (var item in ContextualTabs.Values)
            {
                item.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The operationType argument is matched against the group-name keys that CreateButton
        /// stored from OperationGroup. An unknown model type or key does nothing.
        /// </summary>
        public void ActivateStyleOperation( Type modelType, string operationType)
        {
            if (StyleOpButtons.ContainsKey(modelType) && StyleOpButtons[modelType].ContainsKey(operationType))
            {
                // Only the first button of the group is clicked, and only when it is off: InvokeClick
                // flips its check state and runs the handler above.
                ToggleButton button = StyleOpButtons[modelType][operationType].FirstOrDefault();
                if( button != null && button.IsChecked != true)
                    button.InvokeClick();
            }
        }

        /// <summary>
        /// Opens the about dialog modally.
        /// </summary>
        private void AboutButton_Click( object sender, RoutedEventArgs e )
        {
            AboutDialog dialog = new AboutDialog();
            dialog.ShowDialog();
        }

        /// <summary>
        /// This and the remaining handlers each open an ETL or metadata window modally and return
        /// once it closes, without reading any result.
        /// </summary>
        private void OpenSchemaGeneratorButton_Click( object sender, RoutedEventArgs e )
        {
            var generateScriptWindow = new GenerateScriptWindow();
            generateScriptWindow.ShowDialog();
        }

        private void GenerateMetadataFromXesButton_Click(object sender, RoutedEventArgs e)
        {
            var metaDataFromXesWindow = new MetadataFromXesWindow();
            metaDataFromXesWindow.ShowDialog();
        }

        private void ImportDataToStagingArea_Click( object sender, RoutedEventArgs e )
        {
            var importDataoStagingAreaWizard = new ImportDataToStagingAreaWizard();
            importDataoStagingAreaWizard.ShowDialog();
        }

        private void IntegrateData_Click( object sender, RoutedEventArgs e )
        {
            var transformDataWizard = new TransformDataWizard();
            transformDataWizard.ShowDialog();
        }
    }
}
