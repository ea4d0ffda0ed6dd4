/*
 * Builds the change of a template, a Scenario, under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyTemplateFactory : IOperationFactory
    {
        IModifyTemplate ModifyTemplate(Manager manager, Scenario template);
    }
}
