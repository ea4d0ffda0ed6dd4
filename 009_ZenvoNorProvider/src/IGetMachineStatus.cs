/*
 * An IOperation that also exposes a MachineStatus for each Guid key.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider
{
    public interface IGetMachineStatus : IOperation
    {
        Dictionary<Guid, MachineStatus> MachineStatus { get; }
    }
}
