namespace ZenvoNor
{
    /// <summary>
    /// ServerGroupSubType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ServerGroupSubType
    {
        None = 0,
        Container = 1,
        Organization = 2,
        Member = 3,
        VMFolderForSetting = 4
    }
}
