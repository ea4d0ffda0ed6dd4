/*
 * Reads one machine record by identifier inside a transaction from Cmdb.Default, which is disposed
 * once the DAO returns.
 */
using System;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>The machines of the configuration database.</summary>
    public class Machine : DataAccessBase<Model.Machine, Model.MachineCollection>
    {
        /// <summary>The machine of the identifier, or null.</summary>
        public static Model.Machine Read(Guid id)
        {
            // The delegate's result comes back as an object and is cast. A null result stays null
            // after the cast.
            return (Model.Machine)TryInvoke(ModifyCommand(delegate()
            {
                using (DaoModel.Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    return transaction.GetDao<DaoModel.Dao.Machine>().Read(id);
                }
            }));
        }
    }
}
