/*
 * Lets implementers expose a RuleSet through a single read-only Rules property.
 */
namespace ProMiNET.WorkflowAssistance
{
    public interface IRules
    {
        RuleSet Rules { get; }
    }
}
