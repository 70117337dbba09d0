/*
 * Contract for annotating one process model with time statistics drawn from its event log, and for
 * exporting the time data of several named models as CSV text.
 */
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.TimeEnhancement
{
    public interface ITimeEnhancement
    {
        void AnnotateEdgeDuration(IProcessModel processModel, SimpleEventLog eventLog, int lowerPercentile, int upperPercentile, IClassifier classifier);
        string TimeInformationToCsv(List<IProcessModel> processModels, List<string> modelNames);
    }
}
