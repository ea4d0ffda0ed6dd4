namespace ZenvoNor
{
    /// <summary>
    /// NodeStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum NodeStatus
    {
        Normal = 0,
        Warning = 1,
        Error = 2,
        Managed = 3,
        DeletePending = 4
    }
}
