/*
 * Supplies fixed English texts for the core's management log. The texts with placeholders are
 * composite format strings, and a caller fills in their numbered arguments.
 */
namespace ZenvoNor.Core
{
    /// <summary>
    /// The core's management log texts (policy analysis and CMDB housekeeping).
    /// </summary>
    internal static class Resource
    {
        internal static string TargetUnmanaged { get { return "No action: the target is not managed."; } }
        internal static string TargetEventPolicyOff { get { return "No action: the target's event policy is off."; } }
        internal static string TargetPartial { get { return "No action: the target's event policy is partial."; } }
        internal static string TargetMaintenance { get { return "No action: the target is in maintenance."; } }
        internal static string TargetInProcess { get { return "No action: a job is running on the target."; } }
        internal static string TargetASLock { get { return "No action: an action sequence holds the target."; } }
        /// <summary>
        /// Takes two arguments: {0} is the event, and {1} is what happened, as the text reads.
        /// </summary>
        internal static string FewCompoundEventHappen { get { return "No action: the event {0} needs more events; {1} happened."; } }
        /// <summary>
        /// Takes two arguments: {0} is the event, and {1} is the part of its events that happened.
        /// </summary>
        internal static string CompoundEventHappen { get { return "The event {0} happened with {1} of its events."; } }
        /// <summary>
        /// Takes one argument, the disabling event, placed at the end of the text.
        /// </summary>
        internal static string DisableEventHappen { get { return "No action: the event that disables the action happened: {0}"; } }
        /// <summary>
        /// Takes two arguments: {0} is the policy and {1} the event.
        /// </summary>
        internal static string PolicyInformation { get { return "Policy {0}: the event {1} orders its actions."; } }
        internal static string CmdbDiagnose { get { return "Configuration database diagnosis"; } }
        internal static string CmdbDiagnoseComplete { get { return "Configuration database diagnosis completed."; } }
    }
}
