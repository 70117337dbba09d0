using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.EventLogAction.Filter
{
    /// <summary>
    /// Removes the rare variants of a simple event log.
    /// </summary>
    public class RareTracesFilterAction : ISimpleEventLogAction
    {
        private readonly double _MinRatio;

        public RareTracesFilterAction(RareTracesFilterSettings settings)
        {
            _MinRatio = settings.MinRatio;
        }

        /// <summary>
        /// A filtered copy: the input log stays as it is.
        /// </summary>
        public SimpleEventLog Execute(SimpleEventLog input)
        {
            var result = new SimpleEventLog(input.Semantics);
            foreach (var variant in input)
            {
                result.Add(variant.Key, variant.Value);
            }
            result.FilterRareTraces(_MinRatio);
            return result;
        }
    }
}
