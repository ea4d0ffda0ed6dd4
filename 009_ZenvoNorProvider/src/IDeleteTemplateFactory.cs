/*
 * Declares one method that builds an IDeleteTemplate from a Manager and a Scenario.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IDeleteTemplateFactory : IOperationFactory
    {
        IDeleteTemplate DeleteTemplate(Manager manager, Scenario template);
    }
}
