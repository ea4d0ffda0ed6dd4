namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// A condition an operation waits for (VMwareOperation.WaitCondition): Check answers whether
    /// the wait is over.
    /// </summary>
    public interface IWatcherHelper
    {
        bool Check(VMwareOperation op);
    }
}
