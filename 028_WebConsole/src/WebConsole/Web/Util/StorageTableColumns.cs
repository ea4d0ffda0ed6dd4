namespace WebConsole.Web.Util
{
    /// <summary>The columns of a disk array's port list, in order; ColumnCount is their number.</summary>
    public enum PortListTableColumn
    {
        Name,
        PermanentAddress,
        ColumnCount
    }

    /// <summary>The columns of a disk array's storage pool list, in order.</summary>
    public enum StoragePoolListTableColumn
    {
        Name,
        RaidType,
        DiskStandardType,
        Size,
        Usage,
        PhysicalSize,
        ConsumedSize,
        DiskVolumeCount,
        Tag,
        Property
    }
}
