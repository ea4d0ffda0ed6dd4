namespace ZenvoNor
{
    /// <summary>
    /// RequestStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RequestStatus
    {
        None = 0,
        Processing = 1
    }
}
