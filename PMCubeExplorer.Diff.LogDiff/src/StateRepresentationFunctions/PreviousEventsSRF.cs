/*
 * Maps a trace prefix to a state decided by the set of distinct activity names in it, ignoring
 * order and repetition. Prefixes A,B,A and B,A both give the state named "A, B". States are cached
 * per set until Init replaces the map, and an empty prefix gives the shared "{}" state.
 */
using PMCubeExplorer.DataSelection;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Diff.LogDiff.StateRepresentationFunctions
{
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
            var eventSet = (from simpleEvent in tracePrefix select simpleEvent.Name).Distinct().ToList();
            if (eventSet.Any())
            {
                // The key is the materialised set of names, compared by content regardless of order.
                if (!eventSetToStateMap.ContainsKey(eventSet))
                {
                    // Names are sorted before joining so the label doesn't depend on the order in
                    // which they first appeared.
                    eventSetToStateMap.Add(eventSet, new State(string.Join(", ", eventSet.OrderBy(item => item))));
                }

                return eventSetToStateMap[eventSet];
            }

            return _EmptyState;
        }

        public void Init()
        {
            eventSetToStateMap = new Dictionary<IEnumerable<string>, State>(new EventSetComparer());
        }

        private class EventSetComparer : IEqualityComparer<IEnumerable<string>>
        {
            public bool Equals(IEnumerable<string> x, IEnumerable<string> y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;
                return new HashSet<string>(x).SetEquals(y);
            }

            public int GetHashCode(IEnumerable<string> obj)
            {
                int hash = 0;
                // XOR ignores order, matching SetEquals. Keys come from Distinct, so duplicate
                // names, which would cancel each other here, never occur.
                foreach (var item in obj) hash ^= item == null ? 0 : item.GetHashCode();
                return hash;
            }
        }
    }
}
