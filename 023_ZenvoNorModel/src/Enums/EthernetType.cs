namespace ZenvoNor
{
    /// <summary>
    /// EthernetType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EthernetType
    {
        None = 0
    }
}
