/*
 * A draggable Thumb that shows one graph-model vertex and carries its caption and highlight state.
 * Initialize links the model node and must be called before templates or bindings read Node or
 * Caption.
 */
using PMCubeExplorer.GraphModel;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace PMCubeExplorer.Visualization.ViewModel
{
    public class BaseNode : Thumb, INotifyPropertyChanged
    {
        #region View Properties

        public TGraphNode Node { get; set; }

        public string Caption { get; set; }

        public double Margin { get; set; }

        private bool _IsHighlighted;

        /// <summary>
        /// Only this property raises change notification, so bindings refresh when highlighting
        /// toggles. Setting Node, Caption or Margin later does not update bound views.
        /// </summary>
        public bool IsHighlighted
        {
            get { return _IsHighlighted; }
            set
            {
                _IsHighlighted = value;
                OnPropertyChanged("IsHighlighted");
            }
        }

        #endregion View Properties

        public BaseNode() 
        {
        }

        /// <summary>
        /// Copies the node's Identifier into Caption once. Later changes to the identifier are not
        /// reflected.
        /// </summary>
        public void Initialize(TGraphNode node)
        {
            this.Node = node;
            this.Caption = node.Identifier;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
