using System;

namespace ZenvoNor
{
    /// <summary>
    /// What an investigation of a machine looks at (flags): the remote checks over IPv4 and over
    /// IPv6, or all.
    /// </summary>
    [Flags]
    public enum InvestigateTargetType
    {
        None = 0,
        Remote4 = 4,
        Remote8 = 8,
        All = Remote4 | Remote8
    }
}
