/*
 * Gives the message texts of the VM cloning steps as properties that each return one fixed string.
 * The numbered braces are composite-format slots that a caller fills with a format call, for
 * example string.Format(StartCopyVirtualDisk, source, destination).
 */
namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class Resource
    {
        internal static string VNetDefNoSpecified { get { return "No network profile is specified."; } }
        internal static string StartCopyNVRAM { get { return "Copying the NVRAM of {0} to {1}."; } }
        internal static string StartCreateVMConfig { get { return "Making the configuration of the virtual machine {0}."; } }
        /// <summary>
        /// The prefix slot {0} comes before the VM name in {1}, so the arguments go in that order.
        /// </summary>
        internal static string StartCreateVM { get { return "{0}: making the virtual machine {1}."; } }
        internal static string PortGroupNotFound { get { return "The network {0} is not a network of the virtual machine server {1}."; } }
        internal static string StartCopyVirtualDisk { get { return "Copying the virtual disk {0} to {1}."; } }
        internal static string NicConfigStartMessage { get { return "Configuring the devices of the virtual machine {0}."; } }
        internal static string StartSnaphotVM { get { return "Taking the base snapshot of the virtual machine {0}."; } }
        internal static string NotFoundDCManagedVM { get { return "No datacenter holds the virtual machine {0}."; } }
    }
}
