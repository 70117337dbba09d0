/*
 * Fills three task-by-task matrices of dependency values from a LogMetrics. Init reads the
 * direct-follower, length-two-loop, direct-or-indirect-follower and event counts for every ordered
 * pair of tasks and writes one value per pair into each matrix. Until Init runs, Tasks and all
 * three matrices are null.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ProcessDiscovery.FlexibleHeuristicsMiner
{
    /// <summary>
    /// The dependency measures of the flexible heuristics miner, computed from a log's counts:
    /// a=&gt;b = (|a&gt;b| - |b&gt;a|) / (|a&gt;b| + |b&gt;a| + 1), a=&gt;a = |a&gt;a| / (|a&gt;a| + 1);
    /// length-two loops a=&gt;2b = (|aba| + |bab|) / (|aba| + |bab| + 1);
    /// long distance a=&gt;l b = |a&gt;&gt;&gt;b| / (|a| + 1) - 2 |(|a| - |b|)| / (|a| + |b| + 1).
    /// </summary>
    public class DependencyMeasures
    {
        public List<string> Tasks { get; private set; }

        public DoubleTaskMatrix DirectFollowerDependency { get; private set; }

        public DoubleTaskMatrix LengthTwoLoopDependency { get; private set; }

        public DoubleTaskMatrix LongDistanceDependency { get; private set; }

        public void Init(LogMetrics metrics)
        {
            Tasks = metrics.Tasks;
            DirectFollowerDependency = new DoubleTaskMatrix(Tasks);
            LengthTwoLoopDependency = new DoubleTaskMatrix(Tasks);
            LongDistanceDependency = new DoubleTaskMatrix(Tasks);
            foreach (string a in Tasks)
            {
                foreach (string b in Tasks)
                {
                    double ab = metrics.DirectFollowers.GetValue(a, b);
                    double ba = metrics.DirectFollowers.GetValue(b, a);
                    // With |a>b|=3 and |b>a|=1 the value is 2/5=0.4; for a self-loop with count 3
                    // it is 3/4=0.75.
                    DirectFollowerDependency.SetValue(a, b, a == b ? ab / (ab + 1) : (ab - ba) / (ab + ba + 1));
                    // The diagonal of the length-two loop matrix is never set here, so it keeps
                    // whatever value DoubleTaskMatrix starts with.
                    if (a != b)
                    {
                        double loops = metrics.LengthTwoLoops.GetValue(a, b) + metrics.LengthTwoLoops.GetValue(b, a);
                        LengthTwoLoopDependency.SetValue(a, b, loops / (loops + 1));
                    }
                    double countA = metrics.EventCount[a];
                    double countB = metrics.EventCount[b];
                    // For example, 4 indirect followers with |a|=4 and |b|=2 give 4/5 - 4/7, about
                    // 0.23.
                    LongDistanceDependency.SetValue(a, b, metrics.DirectOrIndirectFollowers.GetValue(a, b) / (countA + 1)
                        - 2 * Math.Abs(countA - countB) / (countA + countB + 1));
                }
            }
        }
    }
}
