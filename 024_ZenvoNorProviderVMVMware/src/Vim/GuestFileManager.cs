/*
 * Passes the guest file operations of the VIM API to the connection's VimService for a given
 * virtual machine. Each call sends this manager's reference, the VM's reference, the guest
 * credentials and the caller's arguments unchanged. Every call goes through the private Invoke
 * wrapper, which uses the base InvokeMethod and turns a FileAlreadyExists fault into
 * VMwareFileAlreadyExistsException. The ObjectContent constructor also loads the property values
 * that came back with the object.
 */
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VIM managed object GuestFileManager, read and called through its connection.
    /// </summary>
    public partial class GuestFileManager : ManagedObject
    {
        /// <summary>
        /// `new` hides the base class's CLASS, so reading CLASS through this type gives this
        /// managed object's VIM type name.
        /// </summary>
        public static new string CLASS { get { return "GuestFileManager"; } }

        internal GuestFileManager(Connection conn, ManagedObjectReference self)
            : base(conn, self)
        {
        }

        /// <summary>
        /// The reference comes from oc.obj, and the properties already fetched with it are stored
        /// through UpdateProperties.
        /// </summary>
        internal GuestFileManager(Connection conn, ObjectContent oc)
            : base(conn, oc.obj)
        {
            this.UpdateProperties(oc.propSet);
        }

        /// <summary>
        /// Only vm.Self is sent, so vm needs a valid reference but none of its properties.
        /// </summary>
        internal string InitiateFileTransferToGuest(VirtualMachine vm, GuestAuthentication auth, string guestFilePath, GuestFileAttributes fileAttributes, long fileSize, bool overwrite)
        {
            return this.Invoke(() => this.Conn.VimService.InitiateFileTransferToGuest(this.Self, vm.Self, auth, guestFilePath, fileAttributes, fileSize, overwrite));
        }

        internal FileTransferInformation InitiateFileTransferFromGuest(VirtualMachine vm, GuestAuthentication auth, string guestFilePath)
        {
            return this.Invoke(() => this.Conn.VimService.InitiateFileTransferFromGuest(this.Self, vm.Self, auth, guestFilePath));
        }

        internal GuestListFileInfo ListFilesInGuest(VirtualMachine vm, GuestAuthentication auth, string filePath, int index, int maxResults, string matchPattern)
        {
            return this.Invoke(() => this.Conn.VimService.ListFilesInGuest(this.Self, vm.Self, auth, filePath, index, maxResults, matchPattern));
        }

        /// <summary>
        /// Makes the directory; one that exists already is a VMwareFileAlreadyExistsException.
        /// </summary>
        internal void MakeDirectoryInGuest(VirtualMachine vm, GuestAuthentication auth, string directoryPath, bool createParentDirectories)
        {
            this.Invoke(() =>
            {
                this.Conn.VimService.MakeDirectoryInGuest(this.Self, vm.Self, auth, directoryPath, createParentDirectories);
                // The value true only lets the void service call fit Invoke<T>; it is thrown away.
                return true;
            });
        }

        internal void ChangeFileAttributesInGuest(VirtualMachine vm, GuestAuthentication auth, string guestFilePath, GuestFileAttributes fileAttributes)
        {
            this.Invoke(() =>
            {
                this.Conn.VimService.ChangeFileAttributesInGuest(this.Self, vm.Self, auth, guestFilePath, fileAttributes);
                return true;
            });
        }

        /// <summary>
        /// The `when` filter catches only a VimMethodFaultException whose Fault is
        /// FileAlreadyExists; every other exception and fault leaves InvokeMethod unchanged.
        /// </summary>
        private T Invoke<T>(System.Func<T> method)
        {
            try
            {
                return this.InvokeMethod(method);
            }
            catch (VimMethodFaultException ex) when (ex.Fault is FileAlreadyExists)
            {
                // The original exception is kept as the inner exception, so its fault stays
                // reachable.
                throw new VMwareFileAlreadyExistsException(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// A guest file or directory that is to be made exists already.
    /// </summary>
    internal class VMwareFileAlreadyExistsException : VmwareSdkException
    {
        internal VMwareFileAlreadyExistsException(string message, System.Exception inner) : base(message, inner) { }
    }
}
