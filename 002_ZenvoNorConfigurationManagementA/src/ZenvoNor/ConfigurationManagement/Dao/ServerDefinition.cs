using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement.Adapter.ServerDefinitionTableAdapters;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>The definitions of the servers that run in the groups (TBL_ServerDefinition), through their table adapter.</summary>
    public class ServerDefinition : ElementDaoBase<Model.ServerDefinition>
    {
        internal override Adapter.ElementTableAdapterBase<Model.ServerDefinition> CreateAdapter()
        {
            return new TBL_ServerDefinitionTableAdapter(Session);
        }

        private TBL_ServerDefinitionTableAdapter DefinitionAdapter
        {
            get { return (TBL_ServerDefinitionTableAdapter)TableAdapter; }
        }

        /// <summary>The definition of the machine (or of its logical machine), or null.</summary>
        public Model.ServerDefinition Read(Model.Machine machine) { return DefinitionAdapter.Read(machine); }
        /// <summary>The definitions the group owns.</summary>
        public IEnumerable<Model.ServerDefinition> Enumerate(Model.ServerGroup group) { return DefinitionAdapter.Enumerate(group); }
        public IEnumerable<Model.ServerDefinition> EnumerateUnused(Model.ServerGroup group) { return DefinitionAdapter.EnumerateUnused(group); }
        public IEnumerable<Model.ServerDefinition> Find(Model.ServerGroup group, string hostName) { return DefinitionAdapter.Find(group, hostName); }
        /// <summary>The definitions in use.</summary>
        public IEnumerable<Model.ServerDefinition> EnumerateRunning() { return DefinitionAdapter.EnumerateRunning(); }
        public int Update(Model.ServerDefinition model, bool updatePassword) { return updatePassword ? DefinitionAdapter.Update(model) : DefinitionAdapter.UpdateWithoutPassword(model); }
    }
}
