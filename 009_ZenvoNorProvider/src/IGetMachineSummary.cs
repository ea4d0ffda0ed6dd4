using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// The operation that reads the summary (state, quick statistics, storages) of machines
    /// through the manager that runs them; after Invoke, MachineSummary holds one summary per
    /// machine identifier (011 reads it).
    /// </summary>
    public interface IGetMachineSummary : IOperation
    {
        Manager Manager { get; }

        Dictionary<Guid, MachineSummary> MachineSummary { get; }
    }
}
