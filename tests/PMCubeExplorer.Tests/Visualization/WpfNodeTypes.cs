// The V3 converters set WPF classes (nodes are Thumbs) as representation types and name
// System.Windows.Visibility; WPF cannot load on Linux, so the converters' own source files, linked
// into the tests, are compiled against these plain classes of the same names.
namespace System.Windows
{
    public enum Visibility { Visible, Hidden, Collapsed }
}

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public class BaseEdge { }
}

namespace PMCubeExplorer.VisualizationV3.ViewModel.ProcessMap
{
    public class Activity { }

    public class Cluster { }
}
