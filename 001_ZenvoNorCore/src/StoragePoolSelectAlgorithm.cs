namespace ZenvoNor.Core
{
    /// <summary>
    /// How a storage pool is chosen for a new disk volume; the OptimizedBindDiskVolume order
    /// carries it to the action as it is given.
    /// </summary>
    public enum StoragePoolSelectAlgorithm
    {
    }
}
