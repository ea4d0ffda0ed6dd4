/*
 * Holds the diagnosis texts of a check of a manager and its VM servers, from a manager that does
 * not answer to a datastore that cannot be written.
 */
namespace ZenvoNor.Provider.VM.VMware
{
    internal static partial class Resource
    {
        internal static string DiagNotConnectedSubsystem { get { return "The manager {0} does not answer."; } }
        internal static string DiagDisconnectedHost { get { return "The VM server {0} is disconnected from its manager."; } }
        internal static string DiagNotConnectedHost { get { return "The VM server {0} does not answer."; } }
        internal static string DiagNotAuthenticateHost { get { return "The VM server {0} refuses the account."; } }
        internal static string DiagNotCheckDatastore { get { return "The VM server {0} has no datastore to check."; } }
        /// <summary>
        /// {0} takes the VM server and {1} the datastore.
        /// </summary>
        internal static string DiagFailedWriteDatastore { get { return "The VM server {0} cannot write to the datastore {1}."; } }
    }
}
