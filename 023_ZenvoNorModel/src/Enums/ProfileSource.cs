namespace ZenvoNor
{
    /// <summary>
    /// ProfileSource of the model. Group and Model are distinct (the console's storage pages switch on both;
    /// the web connector sets ServerGroup for a general group and Model otherwise); ServerGroup and Machine
    /// are the spellings callers use for Group and Host.
    /// </summary>
    public enum ProfileSource
    {
        Unknown = 0,
        Model = 1,
        Group = 4,
        ServerGroup = Group,
        Host = 2,
        Machine = Host,
        Scenario = 3
    }
}
