namespace ZenvoNor
{
    /// <summary>
    /// Which totals of a top resource pool's group the configuration database adds up: the
    /// capacity of its physical machines (IdrOverhead), what their VMs are given (Consumed) and
    /// what their running VMs are given (Used).
    /// </summary>
    public enum SummaryType
    {
        IdrOverhead = 0,
        Consumed = 1,
        Used = 2,
    }
}
