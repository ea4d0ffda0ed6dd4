/*
 * Gives access to machine rows through the machine table adapter, which this DAO makes for its own
 * Session. Through CreateAdapter, the base class sends element reads and writes to that adapter.
 * Every query method here only passes its argument on to the adapter's method of the same shape.
 * Read(ServerDefinition) instead resolves the definition's MachineId through the base Read by id.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement.Adapter.MachineTableAdapters;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>The machines (TBL_Machine), through the machine table adapter.</summary>
    public class Machine : ElementDaoBase<Model.Machine>
    {
        internal override Adapter.ElementTableAdapterBase<Model.Machine> CreateAdapter()
        {
            // Made on this DAO's Session, so the adapter's commands take part in the same unit of
            // work.
            return new TBL_MachineTableAdapter(Session);
        }

        private TBL_MachineTableAdapter MachineAdapter
        {
            // The cast expects TableAdapter to be the TBL_MachineTableAdapter made above; any
            // other adapter would throw InvalidCastException.
            get { return (TBL_MachineTableAdapter)TableAdapter; }
        }

        public IEnumerable<Model.Machine> Enumerate(IEnumerable<Guid> ids) { return MachineAdapter.Enumerate(ids); }
        /// <summary>The machine the server definition runs.</summary>
        public Model.Machine Read(Model.ServerDefinition serverDefinition) { return Read(serverDefinition.MachineId); }
        public IEnumerable<Model.Machine> Enumerate(Model.PhysicalGroup model) { return MachineAdapter.Enumerate(model); }
        public IEnumerable<Model.Machine> Enumerate(Model.Manager model) { return MachineAdapter.Enumerate(model); }
        public IEnumerable<Model.Machine> Enumerate(Model.DiskVolume model) { return MachineAdapter.Enumerate(model); }
        public IEnumerable<Model.Machine> Enumerate(Model.DiskArray model) { return MachineAdapter.Enumerate(model); }
        public IEnumerable<Model.Machine> Enumerate(Model.DiskPartition partition, DiskType type) { return MachineAdapter.Enumerate(partition, type); }
        public IEnumerable<Model.Machine> EnumerateRunning() { return MachineAdapter.EnumerateRunning(); }
        public IEnumerable<Model.Machine> EnumerateRunning(Model.ServerGroup model) { return MachineAdapter.EnumerateRunning(model); }
        public IEnumerable<Model.Machine> FindByHostName(string hostName) { return MachineAdapter.FindByHostName(hostName); }
        public IEnumerable<Model.Machine> EnumerateRelatedToServerDefinitionByLocation(string location) { return MachineAdapter.EnumerateRelatedToServerDefinitionByLocation(location); }
        public Model.Machine ReadRelatedToServerDefinitionByUuid(List<Guid> uuids) { return MachineAdapter.ReadRelatedToServerDefinitionByUuid(uuids); }
        public Model.Machine ReadRelatedToServerDefinitionByIpAddress(string ipAddress) { return MachineAdapter.ReadRelatedToServerDefinitionByIpAddress(ipAddress); }
    }
}
