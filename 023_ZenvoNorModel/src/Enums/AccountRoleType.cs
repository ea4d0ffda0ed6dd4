namespace ZenvoNor
{
    /// <summary>
    /// AccountRoleType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum AccountRoleType
    {
        None = 0,
        Administrator = 0x1
    }
}
