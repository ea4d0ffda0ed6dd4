/*
 * Generic Get returns a logic component of any ILogic-derived type T.
 */
namespace ZenvoNor.WebConnector.Logics
{
    public interface ILogicFactory : ILogic
    {
        T Get<T>() where T : ILogic;
    }
}
