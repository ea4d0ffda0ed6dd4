namespace ZenvoNor
{
    /// <summary>What a smart group's condition compares (each names a condition of the configuration database's condition data).</summary>
    public enum ConditionTargetType
    {
        MachineName = 0,
        SensorCurrentStatus = 1,
        ServiceStartDate = 2,
        ServiceEndDate = 3
    }
}
