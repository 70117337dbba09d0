/*
 * Analyses an XES log into attribute, classifier and extension statistics, grades it into a
 * maturity level, and orders results against each other. The log constructor validates the log and
 * creates empty result sets. It then runs AnalyseLog, which walks every trace through AnalyseTrace
 * to count attribute presence, distinct traces and extension use, then builds attribute and
 * classifier results. Last, it computes the maturity level from those fields. CompareTo ranks
 * first by maturity, then by classifiers, extensions and attribute percentages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ProMiNET.Logging;
using ProMiNET.WorkflowAssistance.LogInspection.ExtensionUtils;
using XesNet.Classification;
using XesNet.Extension;
using XesNet.Model;

namespace ProMiNET.WorkflowAssistance.LogInspection
{
	public class Result : IComparable, IComparable<Result>
	{
		/// <summary>
		/// Uses a fixed default LogAnalysisParameter, which later drives ComputeMaturityLevel and
		/// the maturity recomputation in CompareTo.
		/// </summary>
		public Result(IXLog pLog)
			: this(pLog, new LogAnalysisParameter(10, 100, 10, "Semantic", 70))
		{ }

		public Result(IXLog pLog, LogAnalysisParameter pAnalysisParameter)
		{
			#region Arguments validation
			// Each failure is logged before throwing; the three collections checked here are
			// iterated in AnalyseLog without further null checks.
			if (pLog == null)
			{
				var e = new ArgumentNullException("pLog", "The given log is null.");
				LogUtils.Log(LogLevel.Error, "Without a log a Result object can't be instantiated!", e);
				throw e;
			}
			if (pLog.GlobalEventAttributes == null)
			{
				var e = new ArgumentException("The GlobalEventAttributes of the given log are null.", "pLog");
				LogUtils.Log(LogLevel.Error, "The GlobaleEventAttributes must be instantiated to create a Result.", e);
				throw e;
			}
			if (pLog.GlobalTraceAttributes == null)
			{
				var e = new ArgumentException("The GlobalTraceAttributes of the given log are null.", "pLog");
				LogUtils.Log(LogLevel.Error, "The GlobalTraceAttributes must be instantiated to create a Result.", e);
				throw e;
			}
			if (pLog.Classifiers == null)
			{
				var e = new ArgumentException("The Classifiers of the given log are null.", "pLog");
				LogUtils.Log(LogLevel.Error, "The Classifiers must be instantiated to create a Result.", e);
				throw e;
			}
			#endregion

			// These must exist before AnalyseLog fills them, and AnalyseLog must finish before
			// ComputeMaturityLevel reads its counts.
			EventClassifierSet = new ClassifierResultSet();
			GlobalEventAttributes = new AttributeResultSet();
			GlobalTraceAttributes = new AttributeResultSet();

			ExtensionFrequencies = new Dictionary<XExtension, long>();

			AnalysisParameter = pAnalysisParameter;

			AnalyseLog(pLog);

			MaturityLevel = ComputeMaturityLevel();
		}

		/// <summary>
		/// Rebuilds a result from stored parts without analysing a log; OverallTraces and
		/// DifferentTraces keep their default of zero, and ComputeMaturityLevel reads them when
		/// CompareTo recomputes this result's level.
		/// </summary>
		public Result(LogAnalysisParameter pAnalysisParameter, ClassifierResultSet pClassifierResultSet, AttributeResultSet pGlobalEventAttributes, AttributeResultSet pGlobalTraceAttributes, HashSet<XExtension> pExtensions, Dictionary<XExtension, long> pExtensionFrequencies, MaturityLevel pMaturityLevel)
		{
			AnalysisParameter = pAnalysisParameter;
			EventClassifierSet = pClassifierResultSet;
			ExtensionFrequencies = pExtensionFrequencies;
			GlobalEventAttributes = pGlobalEventAttributes;
			GlobalTraceAttributes = pGlobalTraceAttributes;
			LogExtensions = pExtensions;
			MaturityLevel = pMaturityLevel;
		}

		public LogAnalysisParameter AnalysisParameter { get; private set; }
		/// <summary>
		/// Number of traces that matched no earlier trace in length and in the attribute keys of
		/// each event.
		/// </summary>
		public int DifferentTraces { get; private set; }
		public ClassifierResultSet EventClassifierSet { get; private set; }
		public Dictionary<XExtension, long> ExtensionFrequencies { get; private set; }
		public AttributeResultSet GlobalEventAttributes { get; private set; }
		public AttributeResultSet GlobalTraceAttributes { get; private set; }
		public HashSet<XExtension> LogExtensions { get; private set; }
		public MaturityLevel MaturityLevel { get; private set; }
		public int OverallTraces { get; private set; }

		/// <summary>
		/// The tests form a ladder where the first failing test decides the level, so Five needs
		/// every test passed: One for too few traces, missing or incomplete event attributes, or
		/// too high a distinct-trace ratio; Two for missing or incomplete trace attributes; Three
		/// for too few traces, no classifiers or an uncovered classifier.
		/// </summary>
		public MaturityLevel ComputeMaturityLevel(LogAnalysisParameter pAnalysisParameter)
		{
			#region Comparisons for method
			// Check total traces
			if (OverallTraces < pAnalysisParameter.LowestTraceCountLimit) { return MaturityLevel.One; }
			// Check Global Event Attributes
			if (GlobalEventAttributes.Count == 0) { return MaturityLevel.One; }
			foreach (var tKVP in GlobalEventAttributes)
			{
				if (tKVP.Value.Percentage < 100)
				{
					return MaturityLevel.One;
				}
			}

			// Check If no different traces
			var tDifferentTracesRatio = (double)DifferentTraces / OverallTraces * 100;
			// Example: 12 distinct traces out of 40 give a ratio of 30, which returns One when
			// TraceRatioLimit is 20.
			if (tDifferentTracesRatio > pAnalysisParameter.TraceRatioLimit) { return MaturityLevel.One; }

			// Check Global Trace Attributes
			if (GlobalTraceAttributes.Count == 0) { return MaturityLevel.Two; }
			foreach (var tKVP in GlobalTraceAttributes)
			{
				if (tKVP.Value.Percentage < 100)
				{
					return MaturityLevel.Two;
				}
			}

			// Check total traces
			if (OverallTraces < pAnalysisParameter.MinimumTraceCountLimit) { return MaturityLevel.Three; }

			// Check Classifiers for coverage
			if (EventClassifierSet.Count == 0) { return MaturityLevel.Three; }
			foreach (var tClassifier in EventClassifierSet)
			{
				if (!tClassifier.IsSatisfyinglyCovered())
				{
					return MaturityLevel.Three;
				}
			}

			// Check Semantic Extension occurance 
			var tSemanticExtension = ExtensionFrequencies.Keys.Where(ext => ext.Name.Equals(pAnalysisParameter.SemanticExtensionName)).FirstOrDefault();
			if (tSemanticExtension != null && ExtensionFrequencies[tSemanticExtension] > pAnalysisParameter.SemanticExtensionEventMinimum)
			{
				return MaturityLevel.Five;
			}
			#endregion

			return MaturityLevel.Four;
		}

		/// <summary>
		/// CompareTo checks only this result's entries against the other, so a.IsSimilarTo(b) can
		/// be true while b.IsSimilarTo(a) is false.
		/// </summary>
		public bool IsSimilarTo(Result pLogInspectionResult)
		{
			return CompareTo(pLogInspectionResult) == 0;
		}

		/// <summary>
		/// Keys come from the same collection the counter was seeded from, so First finds a match;
		/// a key found on 150 of 200 events becomes AttributeResult(attribute, 200, 150).
		/// </summary>
		private void AddAttributeResults(AttributeResultSet pGlobalAttributeResultSet, Collection<IXAttribute> pGlobalAttributes, long pOverallCount, Dictionary<string, long> pAttrContainingCounter)
		{
			foreach (var tKVP in pAttrContainingCounter)
			{
				var ownAttr = pGlobalAttributes.Where(attr => attr.Key.Equals(tKVP.Key)).First();
				pGlobalAttributeResultSet.Add(tKVP.Key, new AttributeResult(ownAttr, pOverallCount, tKVP.Value));
			}
		}

		/// <summary>
		/// Must run after the event attribute results exist. A defining key with no global event
		/// attribute gets a placeholder result with both counts zero and is listed as
		/// non-available; that list stays null when every key is found.
		/// </summary>
		private void AddClassifierResults(IEnumerable<IXEventClassifier> pClassifiers)
		{
			foreach (var tClassifier in pClassifiers)
			{
				var tDefiningKeyAttrResults = new AttributeResultSet();
				List<string> tNonAvailableKeys = null;
				foreach (var tAttrKey in tClassifier.DefiningAttributeKeys)
				{
					if (!GlobalEventAttributes.ContainsKey(tAttrKey))
					{
						var tAttrResult = new AttributeResult(XesNet.Factory.XFactoryRegistry.Instance.Current.CreateAttributeLiteral(tAttrKey, "___INVALID___", null), 0, 0);
						var tException = new KeyNotFoundException(String.Format("No global event attribute found for key '{0}'.", tAttrKey));
						LogUtils.Log(LogLevel.Warn, String.Format("Defining key for classifier '{0}' not found as global event Attribute. Add an empty AttributeResult to ClassifierResult", tClassifier.Name), tException);
						if (tNonAvailableKeys == null)
						{ tNonAvailableKeys = new List<string>(); }
						tNonAvailableKeys.Add(tAttrKey);
						tDefiningKeyAttrResults.Add(tAttrKey, tAttrResult);
						continue;
					}
					tDefiningKeyAttrResults.Add(tAttrKey, GlobalEventAttributes[tAttrKey]);
				}
				EventClassifierSet.Add(new ClassifierResult(tClassifier, tDefiningKeyAttrResults, tNonAvailableKeys));
			}
		}

		/// <summary>
		/// Counters are seeded with zero for every global key so AnalyseTrace can increment by
		/// indexer. A duplicate key makes Dictionary.Add throw. The event total is passed by ref to
		/// accumulate across traces.
		/// </summary>
		private void AnalyseLog(IXLog pLog)
		{
			var tDifferenceTraceList = new List<IXTrace>();

			LogExtensions = pLog.Extensions;
			// Prepare Search Dictionaries
			var tTraceAttrContainingCounter = new Dictionary<string, long>();
			foreach (var tAttr in pLog.GlobalTraceAttributes)
			{
				tTraceAttrContainingCounter.Add(tAttr.Key, 0);
			}
			var tEventAttrContainingCounter = new Dictionary<string, long>();
			foreach (var tAttr in pLog.GlobalEventAttributes)
			{
				tEventAttrContainingCounter.Add(tAttr.Key, 0);
			}

			// Count Attributes and difference
			OverallTraces = 0;
			long tOverallEventsCounter = 0;
			foreach (var tTrace in pLog)
			{
				AnalyseTrace(tTrace, tDifferenceTraceList, pLog, tTraceAttrContainingCounter, ref tOverallEventsCounter, tEventAttrContainingCounter);
				OverallTraces++;
			}
			DifferentTraces = tDifferenceTraceList.Count;

			// Add Global Attribute Results
			AddAttributeResults(GlobalTraceAttributes, pLog.GlobalTraceAttributes, OverallTraces, tTraceAttrContainingCounter);
			AddAttributeResults(GlobalEventAttributes, pLog.GlobalEventAttributes, tOverallEventsCounter, tEventAttrContainingCounter);

			// Analyze Classifiers
			AddClassifierResults(pLog.Classifiers);
		}

		/// <summary>
		/// Narrows a copy of the known distinct traces event by event, dropping candidates of
		/// another length or with other attribute keys at that position. If a candidate survives to
		/// the last event, the trace is a duplicate. An empty trace never enters the loop and is
		/// always added as distinct.
		/// </summary>
		private void AnalyseTrace(IXTrace pTraceToAnalyse, List<IXTrace> pDifferentTraces, IXLog pLog, Dictionary<string, long> pTraceAttrContainingCounter, ref long pOverallEventsCounter, Dictionary<string, long> pEventAttrContainingCounter)
		{
			foreach (var tAttr in pLog.GlobalTraceAttributes)
			{
				if (pTraceToAnalyse.Attributes.ContainsKey(tAttr.Key))
				{
					pTraceAttrContainingCounter[tAttr.Key] = pTraceAttrContainingCounter[tAttr.Key] + 1;
				}
			}
			var tDifferentTracesToRemove = new List<IXTrace>();
			tDifferentTracesToRemove.AddRange(pDifferentTraces);
			var tIsNewTrace = true;
			for (int i = 0; i < pTraceToAnalyse.Count; i++)
			{
				var tTracesToRemove = new List<IXTrace>();
				foreach (var tDiffTrace in tDifferentTracesToRemove)
				{
					// Length is compared first so the short-circuit keeps tDiffTrace[i] in range.
					if (pTraceToAnalyse.Count != tDiffTrace.Count //Count differs
						|| !pTraceToAnalyse[i].ContainsSameAttributeKeysAs(tDiffTrace[i]))
					{
						tTracesToRemove.Add(tDiffTrace);
						continue;
					}
					else if (i == pTraceToAnalyse.Count - 1)
					{ // Last event also the same -> trace is already in set
						tIsNewTrace = false;
						break;
					}
				}
				// Removal waits until the enumeration ends, since changing a list during foreach
				// throws.
				foreach (var tTraceToRemove in tTracesToRemove)
				{
					tDifferentTracesToRemove.Remove(tTraceToRemove);
				}
				// Events and their attributes are counted whether or not the trace turns out to be
				// distinct.
				pOverallEventsCounter++;
				foreach (var tEventAttr in pLog.GlobalEventAttributes)
				{
					if (pTraceToAnalyse[i].Attributes.ContainsKey(tEventAttr.Key))
					{
						pEventAttrContainingCounter[tEventAttr.Key] = pEventAttrContainingCounter[tEventAttr.Key] + 1;
					}
				}
				CountExtensionFrequencies(pTraceToAnalyse[i]);
			}
			if (tIsNewTrace)
			{
				pDifferentTraces.Add(pTraceToAnalyse);
			}
		}

		private MaturityLevel ComputeMaturityLevel()
		{
			return ComputeMaturityLevel(AnalysisParameter);
		}

		/// <summary>
		/// Each extension counts at most once per event. TryGetValue yields 0 for an unseen
		/// extension, so its first count is 1.
		/// </summary>
		private void CountExtensionFrequencies(IXEvent pXEvent)
		{
			var tOccuredExtensions = new List<XExtension>();
			foreach (var tKVP in pXEvent.Attributes)
			{
				if (tKVP.Value.Extension != null)
				{
					var tExtension = tKVP.Value.Extension;
					if (!tOccuredExtensions.Contains(tExtension))
					{
						tOccuredExtensions.Add(tExtension);
						long tFrequency;
						ExtensionFrequencies.TryGetValue(tExtension, out tFrequency);
						ExtensionFrequencies[tExtension] = tFrequency + 1;
					}
				}
			}
		}

		#region IComparable Member
		/// <summary>
		/// Anything that is not a Result, null included, ranks below this one.
		/// </summary>
		public int CompareTo(object pObj)
		{
			if (pObj is Result)
			{
				return CompareTo(pObj as Result);
			}
			return 1;
		}

		/// <summary>
		/// Positive means this result ranks above pOther, and differing maturity levels return the
		/// difference of their integer values. Later steps check only this result's entries, so a
		/// classifier, extension or key missing from the other returns 1 while extras in the other
		/// are ignored. Rule uses this for its lower and upper limits.
		/// </summary>
		public int CompareTo(Result pOther)
		{
			if (pOther == null) { return 1; }

			var tMaturity = pOther.ComputeMaturityLevel(AnalysisParameter);
			if (MaturityLevel != tMaturity)
			{
				return (int)MaturityLevel - (int)tMaturity;
			}

			// Compare Classifiers
			if (EventClassifierSet != null)
			{
				foreach (ClassifierResult classifierResult in EventClassifierSet)
				{
					// If the other result lacks a classifier with the same name, this result ranks higher.
					var tCompareClassifier = pOther.EventClassifierSet.Where(classifier => classifier.EventClassifier.Name.Equals(classifierResult.EventClassifier.Name)).FirstOrDefault();
					if (tCompareClassifier == null) { return 1; }
					var tComparison = classifierResult.CompareTo(tCompareClassifier);
					if (tComparison != 0)
					{
						return tComparison;
					}
				}
			}

			// Compare LogExtensions (contained)
			if (LogExtensions != null)
			{
				if (pOther.LogExtensions == null)
				{
					return 1;
				}
				foreach (var extension in LogExtensions)
				{
					if (!pOther.LogExtensions.Contains(extension)) { return 1; }
				}
			}

			// Compare Extension Frequencies
			if (ExtensionFrequencies != null)
			{
				if (pOther.ExtensionFrequencies == null)
				{
					return 1;
				}
				foreach (var tKVP in ExtensionFrequencies)
				{
					if (!pOther.ExtensionFrequencies.ContainsKey(tKVP.Key)) { return 1; }
					// An entry of -1 skips the count check; otherwise a lower count here than in
					// the other returns 1.
					if (tKVP.Value != -1 && tKVP.Value < pOther.ExtensionFrequencies[tKVP.Key])
					{
						return 1;
					}
				}
			}

			// Compare GlobalEventAttributes, only helpfull if both have them
			if (GlobalEventAttributes != null)
			{
				if (pOther.GlobalEventAttributes == null)
				{
					return 1;
				}
				foreach (var tKVP in GlobalEventAttributes)
				{
					if (!pOther.GlobalEventAttributes.ContainsKey(tKVP.Key)) { return 1; }
					// Entries with Percentage -1 are skipped; otherwise the first nonzero
					// difference, cast to int, is returned.
					if (tKVP.Value.Percentage != -1)
					{
						var tDifference = (int)(tKVP.Value.Percentage - pOther.GlobalEventAttributes[tKVP.Key].Percentage);
						if (tDifference != 0)
						{
							return tDifference;
						}
					}
				}
			}

			// Compare GlobalTraceAttributes, only helpfull if both have them
			if (GlobalTraceAttributes != null)
			{
				if (pOther.GlobalTraceAttributes == null)
				{
					return 1;
				}
				foreach (var tKVP in GlobalTraceAttributes)
				{
					if (!pOther.GlobalTraceAttributes.ContainsKey(tKVP.Key)) { return 1; }
					// Reached only when all event attributes compared equal.
					if (tKVP.Value.Percentage != -1)
					{
						var tDifference = (int)(tKVP.Value.Percentage - pOther.GlobalTraceAttributes[tKVP.Key].Percentage);
						if (tDifference != 0)
						{
							return tDifference;
						}
					}
				}
			}

			return 0;
		}
		#endregion
	}
}
