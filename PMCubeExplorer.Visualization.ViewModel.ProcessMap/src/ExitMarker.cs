/*
 * Ties the ExitMarker resolver to the ExitMarker.xaml dictionary under the ProcessMap language
 * name.
 */
using System.Windows;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    public class ExitMarker : ProcessMapTemplateResolver
    {
        protected override string DictName
        {
            get { return "ExitMarker.xaml"; }
        }
    }
}
