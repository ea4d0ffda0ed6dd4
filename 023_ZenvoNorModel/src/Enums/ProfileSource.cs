namespace ZenvoNor
{
    /// <summary>
    /// ProfileSource of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ProfileSource
    {
        Unknown = 0,
        Model = 1,
        Group = Model,
        ServerGroup = Model,
        Host = 2,
        Machine = Host,
        Scenario = 3
    }
}
