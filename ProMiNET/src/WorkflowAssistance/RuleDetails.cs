/*
 * Holds what a rule offers: suggested, hinted and excluded workflow steps and an optional warning.
 * Each sequence is copied into a private list at construction and exposed as a read-only view;
 * shorter constructors pass null for omitted parts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ProMiNET.WorkflowAssistance
{
	public class RuleDetails
	{
		private readonly List<WorkflowStep> mExcluded;
		private readonly List<WorkflowStep> mHints;
		private readonly List<WorkflowStep> mSuggestions;
		public RuleDetails(IEnumerable<WorkflowStep> pSuggestions) : this(pSuggestions, null, null) { }

		public RuleDetails(IEnumerable<WorkflowStep> pSuggestions, IEnumerable<WorkflowStep> pHints) : this(pSuggestions, pHints, null) { }

		public RuleDetails(IEnumerable<WorkflowStep> pSuggestions, IEnumerable<WorkflowStep> pHints, IEnumerable<WorkflowStep> pExcluded) : this(pSuggestions, pHints, pExcluded, null) { }

		/// <summary>
		/// A null sequence leaves its list null rather than empty, so the matching property returns
		/// null and callers must handle both.
		/// </summary>
		public RuleDetails(IEnumerable<WorkflowStep> pSuggestions, IEnumerable<WorkflowStep> pHints, IEnumerable<WorkflowStep> pExcluded, String pWarning)
		{
			if (pSuggestions != null)
			{
				mSuggestions = new List<WorkflowStep>();
				mSuggestions.AddRange(pSuggestions);
			}
			if (pHints != null)
			{
				mHints = new List<WorkflowStep>();
				mHints.AddRange(pHints);
			}
			if (pExcluded != null)
			{
				mExcluded = new List<WorkflowStep>();
				mExcluded.AddRange(pExcluded);
			}
			Warning = pWarning;
		}

		/// <summary>
		/// AsReadOnly wraps the private list without copying it.
		/// </summary>
		public ReadOnlyCollection<WorkflowStep> Excluded
		{
			get { return mExcluded == null ? null : mExcluded.AsReadOnly(); }
		}

		public ReadOnlyCollection<WorkflowStep> Hints
		{
			get { return mHints == null ? null : mHints.AsReadOnly(); }
		}

		public ReadOnlyCollection<WorkflowStep> Suggestions
		{
			get { return mSuggestions == null ? null : mSuggestions.AsReadOnly(); }
		}

		public string Warning { get; private set; }
	}
}
