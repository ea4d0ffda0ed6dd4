/*
 * Marks an operation as a template move and exposes that template.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IMoveTemplate : IOperation
    {
        Scenario Template { get; }
    }
}
