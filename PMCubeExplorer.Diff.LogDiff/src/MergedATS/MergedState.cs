using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel.MergedATS
{
    /// <summary>
    /// A state of both logs' transition systems. Each annotation maps a value (1: a case passed the
    /// state, 0: it did not) to its number of cases, in the first and the second log.
    /// </summary>
    public class MergedState
    {
        public string Name { get; private set; }

        public Dictionary<double, int> Annotation1 { get; private set; }

        public Dictionary<double, int> Annotation2 { get; private set; }

        /// <summary>
        /// Welch's t-test of the two annotations: the chance of seeing them if both logs behaved alike.
        /// </summary>
        public double StatisticalPValue { get; set; }

        /// <summary>
        /// Cohen's d of the two annotations.
        /// </summary>
        public double EffectSize { get; set; }

        public MergedState(string name, Dictionary<double, int> annotation1, Dictionary<double, int> annotation2)
        {
            Name = name;
            Annotation1 = annotation1;
            Annotation2 = annotation2;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
