/*
 * Holds the texts of VM failover and HA restart checks, each a fixed composite-format string whose
 * numbered slots a caller fills.
 */
namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class Resource
    {
        internal static string VMNotFoundWithName { get { return "The virtual machine {0} was not found."; } }
        /// <summary>
        /// {0} takes the VM server and {1} the virtual machine; DifferentDatastore below uses the
        /// same order.
        /// </summary>
        internal static string DifferentDatacenter { get { return "The VM server {0} is not in the datacenter of the virtual machine {1}."; } }
        internal static string DifferentDatastore { get { return "The VM server {0} does not mount every datastore of the virtual machine {1}."; } }
        internal static string StartOnAnotherEsx { get { return "The virtual machine {0} is restarted by HA on {1}."; } }
        internal static string InMaintenanceMode { get { return "The VM server {0} is in maintenance mode."; } }
        /// <summary>
        /// The single slot names the VM server being failed over to.
        /// </summary>
        internal static string FailoverDstDown { get { return "The VM server {0} to fail over to is not connected."; } }
        internal static string FailoverTimeout { get { return "The VM server {0} was not seen down in time."; } }
        internal static string VMServerNotFoundWithNameNotMatch { get { return "The VM server {0} was not found by its own service."; } }
    }
}
