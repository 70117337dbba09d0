using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ProMiNET.WorkflowAssistance
{
	/// <summary>
	/// Represents a steady set of Rules.
	/// </summary>
	public class RuleSet  : ReadOnlyCollection<Rule>
	{
		/// <summary>
		/// The rules are wrapped, not copied, so later changes to the passed list show through.
		/// </summary>
		public RuleSet(IList<Rule> pRules) : base(pRules)
		{ }
	}
}
