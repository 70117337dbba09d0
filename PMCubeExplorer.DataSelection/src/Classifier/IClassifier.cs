using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Classifier
{
    /// <summary>
    /// Names the attribute whose value labels each event, e.g. an activity column or dimension.
    /// </summary>
    public interface IClassifier
    {
        string Label { get; }

        IAttribute Attribute { get; }
    }
}
