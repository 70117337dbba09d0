using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.Properties;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.ProcessDiscovery
{
    public static class ProcessModelQualityUtil
    {

        /// <summary>
        /// Checks whether the input process model is representative or not. 
        /// A process model is considered representative of the input data only if 
        /// it contains at least the configured ratio of the events of the event log and
        /// if it has been built using at least the configured number of cases.
        /// 
        /// A process model is considered to be possibly biased if it 
        /// does not meet the above requirements but has been
        /// generated using at least the configured lower number of cases.
        /// 
        /// A process model which does not meet any of the above requirements, 
        /// is considered not representative.
        /// </summary>
        public static Representativity CheckQuality(IProcessModel model, ILogMetrics logMetrics, int caseCount)
        {
            // Anything other than LogMetrics, or a null model, is rated NotRepresentative.
            if (model != null && logMetrics is LogMetrics)
            {
                // Example: 8 activities in the model out of 10 distinct event labels gives 0.8. If
                // the log has no labels, the division yields infinity or NaN rather than throwing.
                double usedEventsRatio = (double)model.NumberOfActivities / (double)((LogMetrics)logMetrics).EventCount.Keys.Count;
                if (caseCount >= ProcessModelQuality.Default.MinNumberOfCasesRepresentativeThreshold &&
                    usedEventsRatio >= ProcessModelQuality.Default.MinUsedEventsRatio)
                {
                    return Representativity.Representative;
                }
                else if (caseCount >= ProcessModelQuality.Default.MinNumberOfCasesPossiblyBiasedThreshold)
                {
                    return Representativity.PossiblyBiased;
                }
            }
            return Representativity.NotRepresentative;
        }

    }
}
