/*
 * Builds the move of a template to a datastore on a VM server, under a manager.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IMoveTemplateFactory : IOperationFactory
    {
        IMoveTemplate MoveTemplate(Manager manager, Scenario template, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore);
    }
}
