namespace ZenvoNor
{
    /// <summary>
    /// NodeType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum NodeType
    {
        Unknown = 0,
        MachineGroupTop = 1,
        SoftwareGroupTop = 2,
        StorageGroupTop = 3,
        StorageTypeTop = 4,
        NetworkGroupTop = 5,
        CustomObjectGroupTop = 6,
        Folder = 7,
        SmartGroup = 8,
        DataCenter = 9,
        VirtualCenter = 10,
        StandaloneEsxManager = 11,
        HyperVManager = 12,
        HyperVCluster = 13,
        XenPoolMaster = 14,
        KvmManager = 15,
        OSImageGroup = 16,
        AppAndUpdateGroup = 17,
        TemplateGroup = 18,
        BackupImageGroup = 19,
        BackupTaskGroup = 20,
        ScriptGroup = 21,
        DeployFileGroup = 22,
        DeployFile = 23,
        OtherSoftwareGroup = 24
    }
}
