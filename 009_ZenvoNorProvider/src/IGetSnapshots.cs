using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IGetSnapshots : IOperation
    {
        /// <summary>The VM's snapshots; null when it has none.</summary>
        IList<Snapshot> Snapshots { get; }
    }
}
