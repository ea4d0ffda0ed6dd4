/*
 * An IOperation with no members of its own; IAddManagerFactory returns it.
 */
namespace ZenvoNor.Provider
{
    public interface IAddManager : IOperation
    {
    }
}
