namespace ZenvoNor.WebConnector.Base
{
    /// <summary>
    /// A web operation of any result type; WebOperationFactory creates these.
    /// </summary>
    public interface IWebOperation
    {
    }
}
