namespace ZenvoNor
{
    /// <summary>
    /// The file system of a datastore (StorageProfile.FileSystemType): ssc's create datastore
    /// sets Nfs for an NFS share, the web console tells ISO images apart.
    /// </summary>
    public enum FileSystemType
    {
        Unknown = 0,
        Nfs = 1,
        Iso = 2
    }
}
