namespace ZenvoNor
{
    /// <summary>
    /// What a reconstruction of a virtual machine rebuilds; the core's ReconstructVirtualMachine
    /// order carries it to the action as it is given.
    /// </summary>
    public enum ReconstructRequestType
    {
    }
}
