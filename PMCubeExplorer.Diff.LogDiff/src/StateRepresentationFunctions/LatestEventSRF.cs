/*
 * Maps a trace prefix to a state decided by its last event, reusing one State per distinct event
 * key until Init replaces the map. An empty prefix gives the shared state named "{}".
 */
using PMCubeExplorer.DataSelection;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Diff.LogDiff.StateRepresentationFunctions
{
    public class LatestEventSRF : IStateRepresentationFunction
    {
        private readonly State _EmptyState = new State("{}");

        private Dictionary<SimpleEvent, State> eventToStateMap { get; set; }

        public LatestEventSRF()
        {
            Init();
        }

        public State GetState(SimpleTrace tracePrefix)
        {
            if (tracePrefix.Any())
            {
                var lastEvent = tracePrefix.Last();
                // The key is the SimpleEvent itself, so reuse depends on how SimpleEvent compares.
                // A new state takes the event's name.
                if (eventToStateMap.ContainsKey(lastEvent))
                {
                    return eventToStateMap[lastEvent];
                }

                var newState = new State(lastEvent.Name);
                eventToStateMap.Add(lastEvent, newState);
                return newState;
            }

            return _EmptyState;
        }

        public void Init()
        {
            eventToStateMap = new Dictionary<SimpleEvent, State>();
        }
    }
}
