namespace ZenvoNor.Provider
{
    /// <summary>
    /// The operation that waits until the agent on a machine answers (IWaitForAgentFactory).
    /// </summary>
    public interface IWaitForAgent : IOperation
    {
    }
}
