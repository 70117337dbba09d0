using System;
using PMCubeExplorer.GraphModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Controls;
using PMCubeExplorer.VisualizationV3.Style;
using System.Windows.Input;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    /// <summary>
    /// Derives from Thumb, so each node is a control with its own template; the helpers below look
    /// up elements inside that template by name.
    /// </summary>
    public abstract class BaseNode : Thumb, INotifyPropertyChanged, IVisualElement
    {
        #region Attributes

        private bool _IsHighlighted;

        #endregion

        #region Getters & Setters

        public TGraphNode Node { get; set; }

        /// <summary>
        /// Has no change notification, so bindings read it only once; set it before the node is
        /// shown.
        /// </summary>
        public String Caption { get; set; }

        public bool IsHighlighted
        {
            get
            {
                return _IsHighlighted;
            }
            set
            {
                _IsHighlighted = value;
                OnPropertyChanged("IsHighlighted");
            }
        }

        #endregion

        #region Constructor

        public BaseNode() : base()
        {

        }

        #endregion

        /// <summary>
        /// Internal initialization
        /// </summary>
        /// <param name="node"></param>
        public void Initialize(TGraphNode node)
        {
            // Node must not be null, because its Identifier becomes the caption.
            this.Node = node;
            this.Caption = node.Identifier;
        }

        /// <summary>
        /// Sets a binding between a dependency property on the template (templateElementName->dependency property) 
        /// to a view model ( infoKey -> path )
        /// </summary>
        /// <param name="templateElementName">The identifier of the dependency property</param>
        /// <param name="dp">The dependency property of the template element</param>
        /// <param name="path">The path to the source</param>
        /// <param name="infoKey">The data-dictionary key of the visual element</param>
        /// <param name="converter">A binding converter</param>
        protected void CreateBinding(string templateElementName, DependencyProperty dp, string path, string infoKey, IValueConverter converter = null, String stringFormat = null)
        {
            // When Data is null or lacks infoKey, nothing happens and any binding already on the
            // element stays.
            if (this.Node.Data != null && this.Node.Data.ContainsKey(infoKey))
            {
                var source = this.Node.Data[infoKey];

                // Template parts exist only after the template is applied, so FindName could not
                // find the element without this call.
                this.ApplyTemplate();
                var element = this.Template.FindName(templateElementName, this) as FrameworkElement;

                if (element != null)
                {
                    // The source is the data entry itself, so the path is resolved against that
                    // entry and not against this node.
                    var binding = new Binding(path) { Source = source };

                    if (converter != null) binding.Converter = converter;
                    if (stringFormat != null) binding.StringFormat = stringFormat;

                    element.SetBinding(dp, binding);
                }
            }
        }

        /// <summary>
        /// Clears the binding between the specified dependency property and the control specified by the identifier
        /// </summary>
        /// <param name="templateElementName">The identifier of the dependency property</param>
        /// <param name="dp">The dependency property of the template element</param>
        protected void ClearBinding(string templateElementName, DependencyProperty dp)
        {
            // Applied first for the same reason as in CreateBinding; an element that is not found
            // is skipped silently.
            this.ApplyTemplate();
            var element = this.Template.FindName(templateElementName, this) as FrameworkElement;

            if (element != null)
            {
                BindingOperations.ClearBinding(element, dp);
            }
        }

        /// <summary>
        /// Sets the value of the dependency property on the specified control to the specified value
        /// </summary>
        /// <param name="templateElementName">The identifier of the dependency property</param>
        /// <param name="dp">The dependency property of the template element</param>
        /// <param name="value">The value to be set</param>
        protected void SetValue(string templateElementName, DependencyProperty dp, Object value)
        {
            // Does not apply the template first, so call it after CreateBinding or ClearBinding
            // has done so; when the element is not found, nothing is set.
            var element = this.Template.FindName(templateElementName, this) as FrameworkElement;

            if (element != null)
            {
                element.SetValue(dp, value);
            }
        }

        /// <summary>
        /// Gets the value of the dependency property on the specified control
        /// </summary>
        /// <param name="templateElementName">The identifier of the dependency property</param>
        /// <param name="dp">The dependency property of the template element</param>
        /// <returns>The value of the specified property</returns>
        protected T GetValue<T>(string templateElementName, DependencyProperty dp)
        {
            // Returns default(T) when the element is missing or the value is null.
            var element = this.Template.FindName(templateElementName, this) as FrameworkElement;

            if (element != null)
            {
                var val = element.GetValue(dp);

                if (val != null)
                {
                    // An unboxing cast, so T must match the stored type exactly; reading a boxed
                    // int as double throws InvalidCastException.
                    return (T)val;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Resets predefined style of node
        /// </summary>
        public abstract void ResetStyle();

        #region Implement IVisualElement

        private ICommand _NodeDoubleClickCommand;
        public ICommand NodeDoubleClickCommand
        {
            get
            {
                return _NodeDoubleClickCommand;
            }
            set
            {
                _NodeDoubleClickCommand = value;
                OnPropertyChanged("NodeDoubleClickCommand");
            }
        }

        #endregion

        #region Implement INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
