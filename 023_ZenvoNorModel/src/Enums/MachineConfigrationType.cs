namespace ZenvoNor
{
    /// <summary>
    /// MachineConfigrationType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum MachineConfigrationType
    {
        None = 0,
        Path = 1
    }
}
