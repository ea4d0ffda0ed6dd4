/*
 * Holds the texts of rebuilding a virtual machine and customizing its guest OS, each a fixed
 * composite-format string whose numbered slots a caller fills.
 */
namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class Resource
    {
        internal static string CustomProfileNotSpecified { get { return "No custom profile is specified."; } }
        /// <summary>
        /// {0} takes the property name and {1} its value, the text that was neither true nor false.
        /// </summary>
        internal static string InvalidCustomProperty { get { return "The custom property {0} has the value {1}, which is neither true nor false."; } }
        internal static string DomainAccountNotSpecified { get { return "The domain to join or the account that joins it is not specified."; } }
        internal static string ReconstructVMPoweredOn { get { return "The virtual machine {0} must be powered off to be rebuilt."; } }
        /// <summary>
        /// {0} is the machine rebuilt from and {1} the one rebuilt to, as the arrow shows.
        /// </summary>
        internal static string ReconstructStartMessage { get { return "Rebuilding the virtual machine from {0} --> {1}."; } }
        internal static string SysprepStartMessage { get { return "Customizing the guest OS of the virtual machine {0}."; } }
        internal static string SnapshotHasNoDisk { get { return "The virtual machine {0} has no disk to copy."; } }
        internal static string CustomizationPending { get { return "The customization of the virtual machine {0} is still pending."; } }
    }
}
