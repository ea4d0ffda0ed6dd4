/*
 * Builds a manager change, with or without updating its password.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IModifyManagerFactory : IOperationFactory
    {
        IModifyManager ModifyManager(Manager manager, bool updatePassword);
    }
}
