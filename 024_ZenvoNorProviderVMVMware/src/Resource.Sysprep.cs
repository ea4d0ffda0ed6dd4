/*
 * Holds the texts of the checks made before a guest OS customization and of the wait for it.
 */
namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class Resource
    {
        internal static string VMNameNotPresent { get { return "The virtual machine has no name."; } }
        internal static string VMNameTooLong { get { return "The name of the virtual machine {0} is longer than 80 characters."; } }
        internal static string NotSpecifiedProductKey { get { return "No product key is specified for the guest OS of the virtual machine {0}."; } }
        internal static string SysprepWaitMessage { get { return "Starting the virtual machine {0} and waiting for its customization."; } }
        internal static string InvalidQuantity { get { return "The {0} of the machine profile, {1}, is not valid."; } }
        /// <summary>
        /// {0} takes the cores per socket and {1} the CPU count, e.g. 3 and 8, as 8 is no multiple
        /// of 3.
        /// </summary>
        internal static string InvalidCoresPerSocket { get { return "{0} cores per socket do not divide the {1} CPUs."; } }
    }
}
