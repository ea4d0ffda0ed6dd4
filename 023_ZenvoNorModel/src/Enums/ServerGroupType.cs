namespace ZenvoNor
{
    /// <summary>
    /// ServerGroupType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ServerGroupType
    {
        Unknown = 0,
        None = Unknown,
        Category = 1,
        General = 2,
        Group = General,
        Physical = 3,
        PMGroup = Physical,
        VM = 4,
        VMGroup = VM,
        VMServer = 5,
        VMServerGroup = VMServer,
        Tenant = 6,
        Root = 7,
        DataCenter = 8,
        Bottom = 9,
        Disappearance = 10,
        Uncategorized = 11
    }
}
