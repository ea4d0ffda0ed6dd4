using System;

namespace ZenvoNor
{
    /// <summary>
    /// NodeStatus of a storage topology node: flags, as the console tests each bit (managed, normal, error, warning, delete pending).
    /// </summary>
    [Flags]
    public enum NodeStatus
    {
        Normal = 1,
        Warning = 2,
        Error = 4,
        Managed = 8,
        DeletePending = 16
    }
}
