using System;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>The managers (storage, VM, DPM) of the configuration database.</summary>
    public class Manager : DataAccessBase<Model.Manager, Model.ManagerCollection>
    {
        /// <summary>The manager of the identifier, or null.</summary>
        public static Model.Manager Read(Guid id)
        {
            return (Model.Manager)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return transaction.GetDao<DaoModel.Dao.Manager>().Read(id);
                }
            }));
        }

        /// <summary>The manager that manages the machine, or null.</summary>
        public static Model.Manager Find(Model.Machine machine)
        {
            return (Model.Manager)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return transaction.GetDao<DaoModel.Dao.Manager>().Find(machine);
                }
            }));
        }
    }
}
