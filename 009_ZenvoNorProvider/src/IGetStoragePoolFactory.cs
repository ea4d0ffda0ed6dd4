/*
 * Declares one method that builds an IGetStoragePool from a Manager, a DiskArray and a
 * string-keyed options dictionary.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetStoragePoolFactory : IOperationFactory
    {
        IGetStoragePool GetStoragePool(Manager manager, DiskArray diskArray, Dictionary<string, object> options);
    }
}
