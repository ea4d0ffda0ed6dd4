namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>A volume of a Hyper-V host (a local drive or an SMB share) and its space.</summary>
    internal struct VolumeInfo
    {
        public string Name;
        /// <summary>The host's name as a share path starts with it (\\host).</summary>
        public string RemoteHostName;
        /// <summary>The volume's mount point, joined to RemoteHostName as it is.</summary>
        public string MountPoint;
        public ulong FreespaceByte;
        public ulong TotalSizeByte;
    }
}
