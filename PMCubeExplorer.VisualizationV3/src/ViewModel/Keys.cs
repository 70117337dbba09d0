/*
 * Static string names used as lookup keys for graph and node values: layout margins, significance,
 * correlation, frequency, activity count and list, tooltip, time-perspective visibility, and
 * duration statistics.
 */
using System;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public class Keys
    {
        /// <summary>
        /// All members are static, so an instance carries no state.
        /// </summary>
        public Keys() { }

        // Keys used to access the resource dictionary containing the metrics (i.e. attributes)
        public static readonly String Graph_LayoutMarginX = "LayoutMarginX";
        public static readonly String Graph_LayoutMarginY = "LayoutMarginY";
        public static readonly String Significance = "Significance";
        public static readonly String Correlation = "Correlation";
        public static readonly String Frequency = "Frequency";
        public static readonly String ActivityCount = "ActivityCount";
        public static readonly String Activities = "Activities";
        public static readonly String Tooltip = "Tooltip";

        /// <summary>
        /// Controls whether time-related information is shown.
        /// </summary>
        public static readonly String TimePerspectiveVisibility = "TimePerspectiveVisibility";

        /// <summary>
        /// Aggregate durations, including percentile values; the two threshold keys hold the
        /// percentile bounds those values refer to.
        /// </summary>
        public static readonly String MeanDuration = "MeanDuration";
        public static readonly String MedianDuration = "MedianDuration";
        public static readonly String LowerPercentileDuration = "LowerPercentileDuration";
        public static readonly String UpperPercentileDuration = "UpperPercentileDuration";
        public static readonly String LowerPercentileThreshold = "LowerPercentileThreshold";
        public static readonly String UpperPercentileThreshold = "UpperPercentileThreshold";
        
        /// <summary>
        /// Extremes of the durations, and the key for the full duration collection.
        /// </summary>
        public static readonly String MinDuration = "MinDuration";
        public static readonly String MaxDuration = "MaxDuration";
        public static readonly String Durations = "Durations";
    }
}
