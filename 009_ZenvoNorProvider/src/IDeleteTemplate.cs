/*
 * An IOperation that also exposes a read-only Scenario named Template.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IDeleteTemplate : IOperation
    {
        Scenario Template { get; }
    }
}
