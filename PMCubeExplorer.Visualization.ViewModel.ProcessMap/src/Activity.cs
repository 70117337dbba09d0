/*
 * Ties the Activity resolver to the Activity.xaml dictionary under the shared ProcessMap language
 * name.
 */
using System.Windows;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    public class Activity : ProcessMapTemplateResolver
    {
        protected override string DictName
        {
            get { return "Activity.xaml"; }
        }
    }
}
