using PMCubeExplorer.DataSelection;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Diff.LogDiff.StateRepresentationFunctions
{
    /// <summary>
    /// Maps a trace prefix to a state for the set of distinct activity names seen so far. The state
    /// name lists those names sorted and joined by ", ".
    /// </summary>
    public class PreviousEventsSRF : IStateRepresentationFunction
    {
        private readonly State _EmptyState = new State("{}");

        private Dictionary<IEnumerable<string>, State> eventSetToStateMap { get; set; }

        public PreviousEventsSRF()
        {
            Init();
        }

        public State GetState(SimpleTrace tracePrefix)
        {
            var eventSet = (from simpleEvent in tracePrefix select simpleEvent.Name).Distinct();
            if (eventSet.Any())
            {
                // The key is a lazy LINQ sequence compared by reference, so each call builds a new
                // key.
                if (!eventSetToStateMap.ContainsKey(eventSet))
                {
                    eventSetToStateMap.Add(eventSet, new State(string.Join(", ", eventSet.OrderBy(item => item))));
                }

                return eventSetToStateMap[eventSet];
            }

            return _EmptyState;
        }

        public void Init()
        {
            eventSetToStateMap = new Dictionary<IEnumerable<string>, State>();
        }
    }
}
