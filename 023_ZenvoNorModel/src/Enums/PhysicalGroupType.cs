namespace ZenvoNor
{
    /// <summary>
    /// PhysicalGroupType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PhysicalGroupType
    {
        Unknown = 0,
        None = Unknown,
        Nil = Unknown,
        General = 1,
        Datacenter = 2,
        DataCenter = Datacenter,
        Rack = 3,
        UserSetting = 4,
        ParentKeyValuePath = UserSetting,
        ManagerGroup = 5,
        SmartGroup = 6,
        Mark = 7
    }
}
