/*
 * Represents a directed graph edge between two BaseNode endpoints that also holds the display
 * state a WPF view binds to. That state covers thickness, brush, caption, tooltip, dash pattern,
 * template and a linked TGraphNode, plus an optional button with icon, tooltip and click handler.
 * Every property setter stores its value and then raises PropertyChanged with the property's name,
 * so bound controls refresh. ResetStyle can be called again at any time to restore the default
 * look.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.VisualizationV3.Style;
using QuikGraph;
using System.ComponentModel;
using System.Windows.Controls;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    /// <summary>
    /// Source and Target come from the QuikGraph Edge base and are fixed in the constructor; only
    /// the visual properties below change afterwards.
    /// </summary>
    public class BaseEdge : Edge<BaseNode>, INotifyPropertyChanged, IVisualElement
    {
        #region Attributes

        private ControlTemplate _Template;
        /// <summary>
        /// Stored and published exactly as assigned; nothing here checks it against Source or
        /// Target.
        /// </summary>
        private TGraphNode _Node;
        private double _Thickness;
        private Brush _Color;
        private string _Caption;
        private Visibility _LabelVisibility;
        private object _ToolTip;
        /// <summary>
        /// Kept as a string and never set by ResetStyle, so a new edge has null here until a value
        /// is assigned.
        /// </summary>
        private string _StrokeDashArray;
        private RoutedEventHandler _ButtonClickEventHandler;
        /// <summary>
        /// Button properties start cleared by ResetStyle; the edge button does nothing until a
        /// handler is assigned.
        /// </summary>
        private BitmapImage _ButtonIcon;
        private Visibility _ButtonVisibility;
        private object _ButtonToolTip;

        #endregion

        #region Implement IVisualElement

        public ControlTemplate Template
        {
            get
            {
                return _Template;
            }
            set
            {
                _Template = value;
                // Each setter passes its own property name as a literal string, and bindings match
                // on that name. If a property is renamed without also changing its string, bound
                // views stop updating.
                OnPropertyChanged("Template");
            }
        }

        public TGraphNode Node
        {
            get
            {
                return _Node;
            }
            set
            {
                _Node = value;
                OnPropertyChanged("Node");
            }
        }

        public double Thickness
        {
            get
            {
                return _Thickness;
            }
            set
            {
                _Thickness = value;
                OnPropertyChanged("Thickness");
            }
        }

        public Brush Color
        {
            get
            {
                return _Color;
            }
            set
            {
                _Color = value;
                OnPropertyChanged("Color");
            }
        }

        public string Caption
        {
            get
            {
                return _Caption;
            }
            set
            {
                _Caption = value;
                OnPropertyChanged("Caption");
            }
        }

        public Visibility LabelVisibility
        {
            get
            {
                return _LabelVisibility;
            }
            set
            {
                _LabelVisibility = value;
                OnPropertyChanged("LabelVisibility");
            }
        }

        public object ToolTip
        {
            get
            {
                return _ToolTip;
            }
            set
            {
                _ToolTip = value;
                OnPropertyChanged("ToolTip");
            }
        }

        public string StrokeDashArray
        {
            get
            {
                return _StrokeDashArray;
            }
            set
            {
                _StrokeDashArray = value;
                OnPropertyChanged("StrokeDashArray");
            }
        }

        public RoutedEventHandler ButtonClickEventHandler
        {
            get
            {
                return _ButtonClickEventHandler;
            }
            set
            {
                // Only the delegate is stored here; attaching it to a button's Click event is left
                // to whatever binds this property.
                _ButtonClickEventHandler = value;
                OnPropertyChanged("ButtonClickEventHandler");
            }
        }

        public BitmapImage ButtonIcon
        {
            get
            {
                return _ButtonIcon;
            }
            set
            {
                _ButtonIcon = value;
                OnPropertyChanged("ButtonIcon");
            }
        }

        public Visibility ButtonVisibility
        {
            get
            {
                return _ButtonVisibility;
            }
            set
            {
                _ButtonVisibility = value;
                OnPropertyChanged("ButtonVisibility");
            }
        }

        public object ButtonToolTip
        {
            get
            {
                return _ButtonToolTip;
            }
            set
            {
                _ButtonToolTip = value;
                OnPropertyChanged("ButtonToolTip");
            }
        }

        #endregion

        /// <summary>
        /// ResetStyle runs here, so every new edge starts 1.0 thick, black, with its label and
        /// button collapsed.
        /// </summary>
        public BaseEdge(BaseNode source, BaseNode target)
            : base(source, target)
        {
            // No handler can be subscribed while the constructor runs, so the change events that
            // ResetStyle raises here reach no one.
            ResetStyle();
        }

        /// <summary>
        /// Resets predefined style of edge
        /// </summary>
        public void ResetStyle()
        {
            // Template, Node, Caption, ToolTip and StrokeDashArray are left as they are; only the
            // look and the button state return to defaults.
            Thickness = 1.0;
            // Each assignment goes through its setter, so one ResetStyle call raises seven
            // PropertyChanged events, one per property.
            ButtonVisibility = Visibility.Collapsed;
            LabelVisibility = Visibility.Collapsed;
            ButtonToolTip = null;
            ButtonIcon = null;
            ButtonClickEventHandler = null;

            // Brushes.Black is a shared, frozen brush, so every reset edge holds the same
            // instance. To change an edge's colour, assign a new brush, because modifying this one
            // in place throws.
            Color = Brushes.Black;
        }

        #region Implement INotifyPropertyChanged

        /// <summary>
        /// The event is null while nothing is subscribed, which is why OnPropertyChanged checks it
        /// before calling.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised on every set, even when the new value equals the old one.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so that a subscriber removed between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
