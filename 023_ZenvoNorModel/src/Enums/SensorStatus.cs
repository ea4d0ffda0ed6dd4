namespace ZenvoNor
{
    /// <summary>
    /// A sensor's current status, the value of a smart group condition on SensorCurrentStatus
    /// (020 ssc shows Warning as "WarningOrCritical").
    /// </summary>
    public enum SensorStatus
    {
        Unknown = 0,
        Normal = 1,
        Warning = 2,
        Critical = 3
    }
}
