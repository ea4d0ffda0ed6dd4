/*
 * Gives the SNMP trap manager's operation log texts as fixed English strings, read through
 * properties.
 */
namespace ZenvoNor.Core.SNMPTrapReceiver
{
    /// <summary>
    /// The SNMP trap manager's operation log texts.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// A format string: argument {0} is the value matched on and {1} the number of machines
        /// matching it.
        /// </summary>
        internal static string CannotDetermineMachine { get { return "The machine of the trap cannot be determined: {1} machines match \"{0}\"."; } }
        internal static string DisableVendorSpecificTrap { get { return "Vendor specific SNMP traps are not received: the trap event definitions could not be read."; } }
    }
}
