/*
 * Wraps a QuikGraph edge between two BaseNode vertices so the view can show it with a swappable
 * control template. It also keeps a link back to the graph-model node that the edge was built
 * from. Setting either property raises PropertyChanged, so bound views refresh when the template
 * or model node is replaced.
 */
using GraphSharp.Algorithms.Layout;
using PMCubeExplorer.GraphModel;
using QuikGraph;
using System.ComponentModel;
using System.Windows.Controls;

namespace PMCubeExplorer.Visualization.ViewModel
{
    public class BaseEdge : Edge<BaseNode>, INotifyPropertyChanged
    {
        /// <summary>
        /// Template chosen for this edge, usually resolved from the model node's diff status.
        /// </summary>
        private ControlTemplate _Template;

        public ControlTemplate Template
        {
            get { return this._Template; }
            set
            {
                this._Template = value;
                this.OnPropertyChanged("Template");
            }
        }

        /// <summary>
        /// Model node of the connector that produced this edge. GSViewModel creates several edges
        /// from one such node when it has many sources or targets.
        /// </summary>
        private TGraphNode _Node;

        public TGraphNode Node
        {
            get { return this._Node; }
            set
            {
                this._Node = value;
                this.OnPropertyChanged("Node");
            }
        }

        public BaseEdge(BaseNode source, BaseNode target)
            : base(source, target)
        {
        }

        public BaseEdge(string ID, BaseNode source, BaseNode target)
            : base(source, target)
        {

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
