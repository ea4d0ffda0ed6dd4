/*
 * Marks an operation as running a scenario.
 */
namespace ZenvoNor.Provider
{
    public interface IRunScenario : IOperation
    {
    }
}
