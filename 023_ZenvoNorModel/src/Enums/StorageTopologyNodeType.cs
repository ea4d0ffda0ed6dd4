namespace ZenvoNor
{
    /// <summary>
    /// The kind of a storage topology node (StorageTopologyHierarchy.NodeType): a disk array, its pools and
    /// volumes, and the machines a volume is connected to.
    /// </summary>
    public enum StorageTopologyNodeType
    {
        DiskArray,
        StoragePool,
        DiskVolume,
        PhysicalMachine,
        VirtualMachineServer,
        VirtualMachine
    }
}
