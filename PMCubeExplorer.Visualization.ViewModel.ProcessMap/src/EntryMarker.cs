/*
 * Ties the EntryMarker resolver to the EntryMarker.xaml dictionary under the ProcessMap language
 * name.
 */
using System.Windows;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    public class EntryMarker : ProcessMapTemplateResolver
    {
        protected override string DictName
        {
            get { return "EntryMarker.xaml"; }
        }
    }
}
