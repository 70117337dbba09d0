/*
 * Ties the Edge resolver to the Edge.xaml dictionary under the ProcessMap language name.
 */
using System.Windows;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    public class Edge : ProcessMapTemplateResolver
    {
        protected override string DictName
        {
            get { return "Edge.xaml"; }
        }
    }
}
