namespace ZenvoNor
{
    /// <summary>
    /// PolicyActionType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PolicyActionType
    {
        Execution = 0,
        JOB = 1,
        Machine = 2,
        Sync = 3,
        Report = 4,
        Escalation = 5
    }
}
