/*
 * A BaseNode built from XAML that lets callers bind a TextBlock inside its template to a value
 * stored in the model node's Data dictionary. Initialize must have set Node, and the template must
 * be applied, before binding, or nothing is bound.
 */
using PMCubeExplorer.GraphModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PMCubeExplorer.Visualization.ViewModel
{
    /// <summary>
    /// Interaction logic for TestControl.xaml
    /// </summary>
    public partial class TestControl : BaseNode
    {
        public TestControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds Text of the template part named TestTextBlock to the given path on Data[infoKey],
        /// passed through the optional converter.
        /// </summary>
        public void BindTextBlockText(string infoKey, string path, IValueConverter converter)
        {
            CreateBinding("TestTextBlock", TextBlock.TextProperty, path, infoKey, converter);
        }

        /// <summary>
        /// Silently does nothing if Data lacks the key or the named element is not found in the
        /// applied template. FindName uses this control as the templated parent.
        /// </summary>
        private void CreateBinding(string templateElementName, DependencyProperty dp, string path, string infoKey, IValueConverter converter)
        {
            if (Node.Data != null && Node.Data.ContainsKey(infoKey))
            {
                var value = Node.Data[infoKey];
                FrameworkElement element = Template.FindName(templateElementName, this) as FrameworkElement;
                if (element != null)
                {
                    element.SetBinding(dp, new Binding(path) { Source = value, Converter = converter });
                }
            }
        }

        /// <summary>
        /// Requires RepresentationType to produce a BaseNode. Otherwise the cast yields null and
        /// Initialize throws.
        /// </summary>
        private BaseNode CreateNode(TGraphNode node)
        {
            var result = Activator.CreateInstance(node.RepresentationType) as BaseNode;
            result.Initialize(node);
            return result;
        }

        /// <summary>
        /// Returns null when the created object is not a BaseEdge. No endpoints or model node are
        /// set.
        /// </summary>
        private BaseEdge CreateEdge(TGraphNode node)
        {
            var result = Activator.CreateInstance(node.RepresentationType) as BaseEdge;
            return result;
        }
    }
}
