/*
 * Marks an operation as a template change and exposes that template.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyTemplate : IOperation
    {
        Scenario Template { get; }
    }
}
