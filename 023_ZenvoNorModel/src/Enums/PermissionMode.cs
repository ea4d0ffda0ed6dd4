namespace ZenvoNor
{
    /// <summary>
    /// PermissionMode of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PermissionMode
    {
        None = 0
    }
}
