using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ProMiNET.Logging;
using XesNet.Classification;
using XesNet.Model;

namespace ProMiNET.WorkflowAssistance.LogInspection
{
    /// <summary>
    /// Contains the result of a classifier after he was applied to an event log
    /// </summary>
    public class ClassifierResult : IComparable, IComparable<ClassifierResult>
    {
        /// <summary>
        /// List of keys, that were defined by the classifier but not in the log
        /// </summary>
        private readonly List<string> mKeysNotDefinedByLog;

        /// <summary>
        /// Percentage limits for the classifiers keys
        /// </summary>
        private Dictionary<string, double> mKeyPercentageLimits;

        /// <summary>
        /// The percentage limit of the classifier overall
        /// </summary>
        private double mOverallPercentageLimit = 100;

        /// <summary>
        /// Instantiates a classifier result for the given data as well as for a list of keys, that were defined by the given classifier but not by the log
        /// </summary>
        /// <param name="pEventClassifier">The classifier that was applied to the log (has to be instantiated)</param>
        /// <param name="pAttributeResultSet">The results received when applying the classifier to the log (Keys of both, given classifier and given AttributeResultSet, must be equal and their counts must also be the equal)</param>
        /// <param name="pNotDefinedKeys">List of keys, that were defined by the classifier but were not found by the log</param>
        public ClassifierResult(IXEventClassifier pEventClassifier, AttributeResultSet pAttributeResultSet, List<string> pNotDefinedKeys)
        {
            if (pEventClassifier == null)
            {
                var exc = new ArgumentNullException("pEventClassifier", "Given event classifier is null.");

                LogUtils.Log(LogLevel.Error,
                             "ClassifierResult can only be instantiated with an instantiated event classifier!",
                             exc);

                throw exc;
            }
            if (pEventClassifier.DefiningAttributeKeys == null || pEventClassifier.DefiningAttributeKeys.Length == 0)
            {
                var exc = new ArgumentException("Given event classifier has not DefiningAttributeKeys.",
                                                "pEventClassifier");

                LogUtils.Log(LogLevel.Error,
                             "ClassifierResult can only be instantiated if DefiningAttributeKeys contain at least one key!",
                             exc);

                throw exc;
            }
            if (pAttributeResultSet == null)
            {
                var exc = new ArgumentNullException("pAttributeResultSet", "Given pAttributeResultSet is null.");

                LogUtils.Log(LogLevel.Error,
                             "ClassifierResult can only be instantiated with an instantiated pAttributeResultSet!",
                             exc);

                throw exc;
            }
            // Equal counts plus the containment test in the loop below together make the two key
            // sets identical, as long as the classifier lists no key twice; a duplicate key would
            // make Add throw.
            if (pEventClassifier.DefiningAttributeKeys.Length != pAttributeResultSet.Count)
            {
                var exc =
                    new ArgumentException(
                        "Count of given DefiningAttributeKeys in the event classifier and the count of the given AttributeResultSet doesn't match.");

                LogUtils.Log(LogLevel.Error,
                             "Counts of DefiningAttributeKeys and AttributeResultSet have to match!",
                             exc);

                throw exc;
            }

            mKeyPercentageLimits = new Dictionary<string, double>();
            foreach (string attributeHeader in pEventClassifier.DefiningAttributeKeys)
            {
                if (!pAttributeResultSet.ContainsKey(attributeHeader))
                {
                    var exc = new ArgumentException("Keys of pEventClassifier and AttributeResultSet differ.");

                    LogUtils.Log(LogLevel.Error,
                                 "Event classifier and AttributeResultSet have to contain exactly the same keys",
                                 exc);

                    throw exc;
                }

                // Every key starts with a limit of 100, so a fresh result only counts as covered
                // if each key is fully covered; the overall limit is also 100.
                mKeyPercentageLimits.Add(attributeHeader, 100);
            }

            EventClassifier = pEventClassifier;
            AttributeResults = pAttributeResultSet;
            // An empty list is stored as null so that KeysNotDefinedByLog returns null for "none",
            // and CompareTo and ComparePercentages treat empty and absent the same way.
            mKeysNotDefinedByLog = (pNotDefinedKeys != null && pNotDefinedKeys.Count == 0) ? null : pNotDefinedKeys;
        }

        /// <summary>
        /// Instantiates a classifier result for the given data as well as for a list of keys, that were defined by the given classifier but not by the log
        /// </summary>
        /// <param name="pEventClassifier">The classifier that was applied to the log (has to be instantiated)</param>
        /// <param name="pAttributeResultSet">The results received when applying the classifier to the log (Keys of both, given classifier and given AttributeResultSet, must be equal and their counts must also be the equal)</param>
        /// <param name="pNotDefinedKeys">List of keys, that were defined by the classifier but were not found by the log</param>
        /// <param name="pOverallPercentageLimit">The percentage that the classifiers overall result has to reach to be satisfyingly covered</param>
        /// <param name="pKeyPercentageLimits">Percentage limits for the keys to be satisfyingly covered</param>
        public ClassifierResult(IXEventClassifier pEventClassifier, AttributeResultSet pAttributeResultSet, List<string> pNotDefinedKeys, double pOverallPercentageLimit, Dictionary<string, double> pKeyPercentageLimits)
            : this(pEventClassifier, pAttributeResultSet, pNotDefinedKeys)
        {
            // The check admits values from -1 upward, so -1 passes; CompareTo treats an overall
            // limit of -1 as "no overall limit" and returns 0 instead of comparing averages when
            // no key limits are stored.
            if (pOverallPercentageLimit < -1 || pOverallPercentageLimit > 100)
            {
                var exc = new ArgumentException("Overall percentage limit is not between 0 and 100.",
                                                "pOverallPercentageLimit");

                LogUtils.Log(LogLevel.Warn, string.Format("Overall percentage limit must lie between 0 and 100, but was '{0}'.", pOverallPercentageLimit), exc);

                throw exc;
            }

            // Only ranges are checked here, not keys; a null dictionary throws
            // NullReferenceException at this loop, and a dictionary with other keys than the
            // classifier is stored as is and only rejected later by CheckPercentageLimits.
            foreach (var percentageLimit in pKeyPercentageLimits)
            {
                if (percentageLimit.Value < 0 || percentageLimit.Value > 100)
                {
                    var exc = new ArgumentException(string.Format("Percentage limit for key '{0}' is not between 0 and 100.", percentageLimit.Key), "pKeyPercentageLimits");

                    LogUtils.Log(LogLevel.Warn, string.Format("Key percentage limit must lie between 0 and 100, but was '{0}'.", percentageLimit.Value), exc);

                    throw exc;
                }
            }

            mOverallPercentageLimit = pOverallPercentageLimit;
            // The caller's dictionary is stored by reference, so later changes to it by the caller
            // change this result's limits.
            mKeyPercentageLimits = pKeyPercentageLimits;
        }

        #region Properties

        /// <summary>
        /// All attribute results that were collected
        /// </summary>
        public AttributeResultSet AttributeResults { get; private set; }

        /// <summary>
        /// The event classifier that was applied to the log
        /// </summary>
        public IXEventClassifier EventClassifier { get; private set; }

        /// <summary>
        /// Keys, that were defined but not found while using the event classifier
        /// </summary>
        public ReadOnlyCollection<string> KeysNotDefinedByLog
        {
            get { return mKeysNotDefinedByLog == null ? null : mKeysNotDefinedByLog.AsReadOnly(); }
        }

        #endregion

        #region Method's

        /// <summary>
        /// Determines if the data collected by applying the classifier to the log is satsifyingly covered with respect to the stored key percentage limits and the stored overall percentage limit
        /// </summary>
        /// <returns>True if the data is satisfyingly covered, false if not</returns>
        public bool IsSatisfyinglyCovered()
        {
            return IsSatisfyinglyCovered(mKeyPercentageLimits, mOverallPercentageLimit);
        }

        /// <summary>
        /// Determines if the data collected by applying the classifier to the log is satsifyingly covered with respect to the given key percentage limits. The overall percentage limit is calculated as the average of all key percentage limits
        /// </summary>
        /// <param name="pKeyPercentageLimits">their key and a percentage limit for the data the key found to be satisfying</param>
        /// <returns>True if the data is satisfyingly covered, false if not</returns>
        public bool IsSatisfyinglyCovered(Dictionary<string, double> pKeyPercentageLimits)
        {
            if (!CheckPercentageLimits(pKeyPercentageLimits))
            {
                return false;
            }

            // Compute overall percentage limit
            double overallPercentage = 0;

            foreach (KeyValuePair<string, double> kv in pKeyPercentageLimits)
            {
                overallPercentage += kv.Value;
            }

            // This overload stores the given limits and their average as the new defaults, which
            // changes later calls to the parameterless overload and to CompareTo. Example: limits
            // 80 and 60 give a stored overall limit of 70.
            mKeyPercentageLimits = pKeyPercentageLimits;
            mOverallPercentageLimit = overallPercentage/pKeyPercentageLimits.Count;

            return IsCoverageSatisifying(pKeyPercentageLimits, mOverallPercentageLimit);
        }

        /// <summary>
        /// Determines if the data collected by applying the classifier to the log is satsifyingly covered with respect to the given key percentage limits and the overall percentage limit
        /// </summary>
        /// <param name="pKeyPercentageLimits">their key and a percentage limit for the data the key found to be satisfying</param>
        /// <param name="pOverallPercentageLimit">The overall percentage limit</param>
        /// <returns>True if the data is satisfyingly covered, false if not</returns>
        public bool IsSatisfyinglyCovered(Dictionary<string, double> pKeyPercentageLimits,
                                          double pOverallPercentageLimit)
        {
            if (!CheckPercentageLimits(pKeyPercentageLimits))
            {
                return false;
            }

            // Unlike the constructor, -1 is rejected here, and an invalid value returns false
            // rather than throwing.
            if (pOverallPercentageLimit < 0 || pOverallPercentageLimit > 100)
            {
                var exc = new ArgumentException("Overall percentage limit is not between 0 and 100.",
                                                "pOverallPercentageLimit");

                LogUtils.Log(LogLevel.Warn, string.Format("Overall percentage limit must lie between 0 and 100, but was '{0}'.", pOverallPercentageLimit), exc);

                return false;
            }

            return IsCoverageSatisifying(pKeyPercentageLimits, pOverallPercentageLimit);
        }

        /// <summary>
        /// Determines if the classifier result is similar to the given one while not considering the (not) defined keys at all
        /// </summary>
        /// <param name="pResultToCompare">The result that will be compared to this one</param>
        /// <returns>True is both results are similar, false if not</returns>
        public bool IsSimilarTo(ClassifierResult pResultToCompare)
        {
            // Similarity is CompareTo equal to zero, so it includes the classifier name, keys and
            // a truncated percentage difference; differences under one point count as equal.
            return CompareTo(pResultToCompare) == 0;
        }

        /// <summary>
        /// Checks if the given key percentage limits contains the same keys and is in between 0 and 100
        /// </summary>
        /// <param name="pKeyPercentageLimits">the key percentage limits to check</param>
        /// <returns>True if the given limits are of valid range and have the same keys as the event classifier at hand, false if not</returns>
        private bool CheckPercentageLimits(Dictionary<string, double> pKeyPercentageLimits)
        {
            // Check if pKeyPercentageLimits is instantiated and has the same count as AttributeResults
            if (pKeyPercentageLimits == null)
            {
                var exc = new ArgumentNullException("pKeyPercentageLimits", "Given percentage limits are null.");

                LogUtils.Log(LogLevel.Warn,
                             "Percentage limits have to be instantiated!",
                             exc);

                return false;
            }
            if (pKeyPercentageLimits.Count != AttributeResults.Count)
            {
                var
                    exc =
                        new ArgumentException(
                            "Counts of given KeyPercentageLimits and AttributeResultSet doesn't match.",
                            "pKeyPercentageLimits");

                LogUtils.Log(LogLevel.Warn,
                             "KeyPercentageLimits and AttributeResultSet must contain the same keys!",
                             exc);

                return false;
            }

            // Check for valid value ranges
            foreach (KeyValuePair<string, double> percentageLimit in pKeyPercentageLimits)
            {
                if (!AttributeResults.ContainsKey(percentageLimit.Key))
                {
                    var exc = new ArgumentException("Keys of given KeyPercentageLimits differ from keys in AttributeResultSet.",
                                                    "pKeyPercentageLimits");

                    LogUtils.Log(LogLevel.Warn,
                                 "KeyPercentageLimits and AttributeResultSet must contain exactly the same keys!",
                                 exc);
                    return false;
                }
                if (percentageLimit.Value < 0 || percentageLimit.Value > 100)
                {
                    var
                        exc =
                            new ArgumentException(
                                string.Format("Percentage limit for key '{0}' is not between 0 and 100.",
                                              percentageLimit.Key),
                                "pKeyPercentageLimits");

                    LogUtils.Log(LogLevel.Warn, string.Format("Percentage limits must lie between 0 and 100, but was '{0}' for the key '{1}'.", percentageLimit.Value, percentageLimit.Key), exc);

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares all single percentages as well as the overall percentage with their percentage limits
        /// </summary>
        /// <param name="pOverallPercentageLimit">Percentage limit the overall percentage has to reach</param>
        /// <param name="pKeyPercentageLimits">Percentage limits for the single keys</param>
        /// <param name="pAttributesToIgnore">Names of the attributes that shouldn't be considered while computing the overall percentage and so on</param>
        /// <returns>The truncated difference of the first differing single percentage, otherwise the truncated difference of the overall percentage; 0 if no attribute is considered</returns>
        private int ComparePercentages(double pOverallPercentageLimit, Dictionary<string, double> pKeyPercentageLimits, List<string> pAttributesToIgnore)
        {
            if (pAttributesToIgnore == null)
            {
                pAttributesToIgnore = new List<string>();
            }

            // Return 0 if all keys are in the list
            if (AttributeResults.Count == pAttributesToIgnore.Count)
            {
                return 0;
            }

            // First check the single percentages
            double overallPercentage = 0;
            foreach (var kv in AttributeResults.Where(kv => !pAttributesToIgnore.Contains(kv.Key)))
            {
                // The cast truncates toward zero, so 79.6 against a limit of 80 yields 0 and the
                // loop goes on to the next key instead of reporting a difference.
                int compareValue = (int) (kv.Value.Percentage - pKeyPercentageLimits[kv.Key]);
                if (compareValue != 0)
                {
                    return compareValue;
                }
                overallPercentage += kv.Value.Percentage;
            }

            // Single percentages are the same here - Compare the the overall result now
            double averagePercentage = overallPercentage/(AttributeResults.Count - pAttributesToIgnore.Count);
            return (int)(averagePercentage - pOverallPercentageLimit);
        }

        /// <summary>
        /// Compares the average of all single percentages with the overall percentage limit
        /// </summary>
        /// <param name="pOverallPercentageLimit">Percentage limit the overall percentage has to reach</param>
        /// <param name="pAttributesToIgnore">Names of the attributes that shouldn't be considered while computing the overall percentage and so on</param>
        /// <returns>The truncated difference of the overall percentage and its limit; 0 if no attribute is considered</returns>
        private int ComparePercentages(double pOverallPercentageLimit, List<string> pAttributesToIgnore)
        {
            if (pAttributesToIgnore == null)
            {
                pAttributesToIgnore = new List<string>();
            }

            // Return 0 if all keys are in the list
            if (AttributeResults.Count == pAttributesToIgnore.Count)
            {
                return 0;
            }

            // Compute the overall percentage
            double overallPercentage = 0;
            foreach (var kv in AttributeResults.Where(kv => !pAttributesToIgnore.Contains(kv.Key)))
            {
                overallPercentage += kv.Value.Percentage;
            }

            // Compare the the overall result now
            double averagePercentage = overallPercentage/(AttributeResults.Count - pAttributesToIgnore.Count);
            return (int)(averagePercentage - pOverallPercentageLimit);
        }

        /// <summary>
        /// The limits passed here must have been checked by CheckPercentageLimits first, since the
        /// indexer throws KeyNotFoundException for a key missing from AttributeResults and an empty
        /// dictionary divides by zero.
        /// </summary>
        private bool IsCoverageSatisifying(Dictionary<string, double> pKeyPercentageLimits,
                                           double pOverallPercentageLimit)
        {
            double overallPercentage = 0;
            foreach (KeyValuePair<string, double> kv in pKeyPercentageLimits)
            {
                if (AttributeResults[kv.Key].Percentage < kv.Value)
                {
                    return false;
                }

                overallPercentage += AttributeResults[kv.Key].Percentage;
            }
            return pOverallPercentageLimit <= overallPercentage/pKeyPercentageLimits.Count;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Compares this classifier result to a given one by comparing event classifiers, then comparing the names of the keys that were omitted while using the event classifier and finally comparing the percentages
        /// </summary>
        /// <param name="pResultToCompare">The classifier result to compare with this one</param>
        /// <returns>The compare index</returns>
        public int CompareTo(ClassifierResult pResultToCompare)
        {
            if (pResultToCompare == null) return 1;

            // Compare names of classifiers
            int nameComparison = EventClassifier.Name.CompareTo(pResultToCompare.EventClassifier.Name);
            if (nameComparison != 0) return nameComparison;

            // Compare count of defining attribute keys
            int definingAttributeKeysComparison = EventClassifier.DefiningAttributeKeys.Length -
                pResultToCompare.EventClassifier.DefiningAttributeKeys.Length;
            if (definingAttributeKeysComparison != 0) return definingAttributeKeysComparison;

            // Compare names of defining attribute keys
            for (int i = 0; i < EventClassifier.DefiningAttributeKeys.Length; i++)
            {
                int definingAttributeComparison =
                    EventClassifier.DefiningAttributeKeys[i].CompareTo(pResultToCompare.EventClassifier.DefiningAttributeKeys[i]);

                if (definingAttributeComparison != 0) return definingAttributeComparison;
            }

            // Compare not defined by log keys
            if (KeysNotDefinedByLog != null && pResultToCompare.KeysNotDefinedByLog != null)
            {
                // This tests that the other result's missing keys are a subset of this one's;
                // lists that differ both ways are ordered by their sorted keys. If either
                // side has no missing keys the step is skipped.
                foreach (string key in pResultToCompare.KeysNotDefinedByLog)
                {
                    if (!KeysNotDefinedByLog.Contains(key))
                    {
                        if (KeysNotDefinedByLog.All(k => pResultToCompare.KeysNotDefinedByLog.Contains(k))) return -1;
                        return string.CompareOrdinal(
                            string.Join("\0", KeysNotDefinedByLog.Distinct().OrderBy(k => k, StringComparer.Ordinal)),
                            string.Join("\0", pResultToCompare.KeysNotDefinedByLog.Distinct().OrderBy(k => k, StringComparer.Ordinal)));
                    }
                }
            }

            // Compare percentages
            return mKeyPercentageLimits == null || mKeyPercentageLimits.Count == 0 ?
                (mOverallPercentageLimit == -1 ? 0 : pResultToCompare.ComparePercentages(mOverallPercentageLimit, mKeysNotDefinedByLog) * -1) :
                pResultToCompare.ComparePercentages(mOverallPercentageLimit, mKeyPercentageLimits, mKeysNotDefinedByLog) * -1;
        }

        /// <summary>
        /// Compares this classifier result to a given object if it is a classifier result
        /// </summary>
        /// <param name="pObj">The classifierReuslt to compare with</param>
        /// <returns>The compare index</returns>
        public int CompareTo(object pObj)
        {
            // Null and objects of other types both compare as greater than this result.
            return pObj is ClassifierResult ? CompareTo(pObj as ClassifierResult) : 1;
        }

        #endregion
    }

    /// <summary>
    /// Contains a set of classifier results wrapped in a list
    /// </summary>
    public class ClassifierResultSet : List<ClassifierResult>
    {
    }
}

// Contains various extensions for the results
namespace ProMiNET.WorkflowAssistance.LogInspection.ExtensionUtils
{
    /// <summary>
    /// Various classifier results extensions
    /// </summary>
    internal static class ResultExtensions
    {
        /// <summary>
        /// Determines if second attribute set contains all key of the first attributable
        /// </summary>
        /// <param name="pFirstAttributable">First IXAttributable</param>
        /// <param name="pSecondAttributable">Second IXAttributable</param>
        /// <returns>True if all attribute keys are available in both sets, false if not</returns>
        public static bool ContainsSameAttributeKeysAs(this IXAttributable pFirstAttributable, IXAttributable pSecondAttributable)
        {
            // Only the second set is checked for null; a null first set throws.
            if (pSecondAttributable.Attributes == null)
            {
                return false;
            }

            if (pFirstAttributable.Attributes.Count != pSecondAttributable.Attributes.Count)
            {
                return false;
            }

            // With equal counts and every key of the first found in the second, both sets hold the
            // same keys; values are not compared.
            return pFirstAttributable.Attributes.All(kv => pSecondAttributable.Attributes.ContainsKey(kv.Key));
        }
    }
}
