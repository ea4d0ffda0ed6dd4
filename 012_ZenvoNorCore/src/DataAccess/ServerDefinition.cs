using System;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>The server definitions (the hosts of the groups) of the configuration database.</summary>
    public class ServerDefinition : DataAccessBase<Model.ServerDefinition, Model.ServerDefinitionCollection>
    {
        /// <summary>The server definition the machine stands in, or null.</summary>
        public static Model.ServerDefinition Read(Model.Machine machine)
        {
            return (Model.ServerDefinition)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return transaction.GetDao<DaoModel.Dao.ServerDefinition>().Read(machine);
                }
            }));
        }
    }
}
