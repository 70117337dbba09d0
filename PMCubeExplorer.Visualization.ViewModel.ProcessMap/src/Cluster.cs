/*
 * Ties the Cluster resolver to the Cluster.xaml dictionary under the shared ProcessMap language
 * name.
 */
using System.Windows;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{

    public class Cluster : ProcessMapTemplateResolver
    {
        protected override string DictName
        {
            get { return "Cluster.xaml"; }
        }
    }
}
