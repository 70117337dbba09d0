using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ProMiNET.Logging;
using ProMiNET.WorkflowAssistance.LogInspection;
using ProMiNET.Miner.Enums;

namespace ProMiNET.WorkflowAssistance
{
	/// <summary>
	/// Rule that offers its suggestions, hints and warnings when the current workflow matches its
	/// input steps and, optionally, its mining types, perspectives and log maturity limits.
	/// </summary>
	public class Rule
	{
		private readonly List<WorkflowStep> mInputs;
		private readonly Result mLowerLimit;
		private readonly List<MiningType> mMiningTypes;
		private readonly List<Perspective> mPerspektives;
		private readonly Result mUpperLimit;

		public Rule(IEnumerable<WorkflowStep> pInputs, IInformation pServiceInformation, RuleDetails pRuleDetails) : this(pInputs, pServiceInformation, pRuleDetails, null) { }

		public Rule(IEnumerable<WorkflowStep> pInputs, RuleDetails pRuleDetails) : this(pInputs, null, pRuleDetails, null) { }

		public Rule(IEnumerable<WorkflowStep> pInputs, IInformation pServiceInformation, RuleDetails pRuleDetails, List<MiningType> pMiningTypes, List<Perspective> pPerspektives) : this(pInputs, pServiceInformation, pRuleDetails, null, null, pMiningTypes, pPerspektives) { }
		public Rule(IEnumerable<WorkflowStep> pInputs, IInformation pServiceInformation, RuleDetails pRuleDetails, Result pLowerLimit) : this(pInputs, pServiceInformation, pRuleDetails, pLowerLimit, null) { }

		public Rule(IEnumerable<WorkflowStep> pInputs, IInformation pServiceInformation, RuleDetails pRuleDetails, Result pLowerLimit, List<MiningType> pMiningTypes, List<Perspective> pPerspektives) : this(pInputs, pServiceInformation, pRuleDetails, pLowerLimit, null, pMiningTypes, pPerspektives) { }
		public Rule(IEnumerable<WorkflowStep> pInputs, IInformation pServiceInformation, RuleDetails pRuleDetails, Result pLowerLimit, Result pUpperLimit) : this(pInputs, pServiceInformation, pRuleDetails, pLowerLimit, pUpperLimit, null, null) { }
		public Rule(IEnumerable<WorkflowStep> pInputs, IInformation pServiceInformation, RuleDetails pRuleDetails, Result pLowerLimit, Result pUpperLimit, List<MiningType> pMiningTypes, List<Perspective> pPerspektives)
		{
			if (pRuleDetails == null)
			{
				var tException = new ArgumentNullException("pRuleDetails", "The given RuleDetails was null");
				LogUtils.Log(LogLevel.Error, "The Parameter pRuleDetails cannot be null.", tException);
				throw tException;
			}
			if (pInputs != null)
			{
				mInputs = new List<WorkflowStep>();
				mInputs.AddRange(pInputs);
			}
			ServiceInformation = pServiceInformation;
			RuleDetails = pRuleDetails;

			mLowerLimit = pLowerLimit;
			mUpperLimit = pUpperLimit;
			mMiningTypes = pMiningTypes;
			mPerspektives = pPerspektives;
		}

		public ReadOnlyCollection<WorkflowStep> Inputs
		{
			get { return mInputs == null ? null : mInputs.AsReadOnly(); }
		}

		public RuleDetails RuleDetails { get; private set; }
		public IInformation ServiceInformation { get; private set; }

		public bool IsRuleApplicable(WorkflowStep pWorkflowStep, MiningType pMiningType, Perspective pPerspective)
		{
			return IsRuleApplicable(pWorkflowStep, null, pMiningType, pPerspective);
		}

		public bool IsRuleApplicable(WorkflowStep pWorkflowStep, Result pLogInspectionResult, MiningType pMiningType, Perspective pPerspective)
		{
			// A root rule only has outgoing suggestions which are always applicable.
			if (pWorkflowStep == null)
			{
				// A rule without inputs applies only when no step is selected yet.
				return mInputs == null || mInputs.Count == 0;
			}

			if (mInputs == null || mInputs.Count == 0)
			{
				return false;
			}

			// A null or empty list of mining types or perspectives places no restriction.
			if (mMiningTypes != null && mMiningTypes.Count > 0 && !mMiningTypes.Contains(pMiningType))
			{
				return false;
			}

			if (mPerspektives != null && mPerspektives.Count > 0 && !mPerspektives.Contains(pPerspective))
			{
				return false;
			}

			// test whether selected workflow element is in rule
			if (mInputs.Count == 1)
			{
				WorkflowStep ownStep = pWorkflowStep;
				// For a visualization step, its predecessor is the step that gets matched.
				if (pWorkflowStep.StepType == WorkflowStepType.Visualization) { ownStep = pWorkflowStep.Predecessor; }
				if (!mInputs[0].IsWorkflowStepSimilar(ownStep)) { return false; }
			}
			else // if there are multiple inputs then test every one of them
			{
				foreach (var tKnowledgeNode in mInputs)
				{
					var tMatchFound = false;
					var tWorkflowStepsToCompare = new List<WorkflowStep>();
					// Each input must match at least one step of its type collected from the
					// selected step. The flag is true when a match is found.
					pWorkflowStep.CollectAllOfType(tKnowledgeNode.StepType, tWorkflowStepsToCompare);
					foreach (var tUnclearWorkflowStep in tWorkflowStepsToCompare)
					{
						if (tKnowledgeNode.IsWorkflowStepSimilar(tUnclearWorkflowStep))
						{
							tMatchFound = true;
							break;
						}
					}
					// one knowledge point is not found
					if (!tMatchFound) { return false; }
				}
			}

			if (mUpperLimit == null) // There is only a lowerLimit so only check this
			{
				// With no upper limit, the lower limit must be reached. A missing log result passes.
				return mLowerLimit == null || pLogInspectionResult == null || mLowerLimit.CompareTo(pLogInspectionResult) <= 0;
			}

			// An upper limit without a lower limit only checks the upper limit.
			if (mLowerLimit != null && mLowerLimit.CompareTo(pLogInspectionResult) > 0) // Log below min Limit
			{
				return false;
			}
			if (mUpperLimit.CompareTo(pLogInspectionResult) < 0) // Log above max Limit
			{
				return false;
			}
			return true;
		}
	}
}
