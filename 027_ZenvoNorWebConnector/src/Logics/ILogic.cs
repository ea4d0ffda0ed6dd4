namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// A logic that LogicFactory hands out.
    /// </summary>
    public interface ILogic
    {
    }
}
