/*
 * Contract for an operation that styles a GSViewModel, naming the properties it affects.
 */
using PMCubeExplorer.VisualizationV3.ViewModel;
using System.Collections.Generic;

namespace PMCubeExplorer.VisualizationV3.Style
{
    public interface IStyleOperation
    {
        void Style(GSViewModel viewModel);

        HashSet<string> AffectedProperties { get; }
    }
}
