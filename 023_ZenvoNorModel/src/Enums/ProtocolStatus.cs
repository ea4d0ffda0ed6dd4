namespace ZenvoNor
{
    /// <summary>
    /// ProtocolStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ProtocolStatus
    {
        None = 0,
        IsDefault = 1
    }
}
