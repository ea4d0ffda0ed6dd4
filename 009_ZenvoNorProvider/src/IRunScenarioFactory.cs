/*
 * Runs a scenario on a machine with a permission, custom profile, server group and definition.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IRunScenarioFactory : IOperationFactory
    {
        IRunScenario RunScenario(Manager manager, Machine machine, Scenario scenario, DeployFilePermission permission, CustomProfile customProfile, ServerGroup serverGroup, ServerDefinition serverDefinition);
    }
}
