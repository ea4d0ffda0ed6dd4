using System;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>The server groups of the configuration database.</summary>
    public partial class ServerGroup : DataAccessBase<Model.ServerGroup, Model.ServerGroupCollection>
    {
        /// <summary>The group of the identifier, or null.</summary>
        public static Model.ServerGroup Read(Guid id)
        {
            return (Model.ServerGroup)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return transaction.GetDao<DaoModel.Dao.ServerGroup>().Read(id);
                }
            }));
        }

        /// <summary>The group the machine runs in (its server definition's running group), or null.</summary>
        public static Model.ServerGroup GetRunning(Model.Machine machine)
        {
            return (Model.ServerGroup)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    Model.ServerDefinition definition = transaction.GetDao<DaoModel.Dao.ServerDefinition>().Read(machine);
                    if (definition == null || definition.RunningGroupId == Guid.Empty) { return null; }
                    return transaction.GetDao<DaoModel.Dao.ServerGroup>().Read(definition.RunningGroupId);
                }
            }));
        }

        /// <summary>The group's parent group, or null for a top group.</summary>
        public static Model.ServerGroup GetParent(Model.ServerGroup group)
        {
            if (group.ParentGroupId == Guid.Empty) { return null; }
            return Read(group.ParentGroupId);
        }

        /// <summary>The group's path from the top group.</summary>
        public static string GetFullPath(Model.ServerGroup group)
        {
            return (string)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return transaction.GetDao<DaoModel.Dao.ServerGroup>().GetFullPath(group);
                }
            }));
        }
    }
}
