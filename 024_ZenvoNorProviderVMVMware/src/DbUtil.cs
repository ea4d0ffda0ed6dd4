using System;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Provider.VM;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The configuration DB reads the VMware operations make.
    /// </summary>
    internal static class DbUtil
    {
        /// <summary>
        /// The model of the given id, read through its DAO; null when there is none. A failure of
        /// the configuration DB is a CmdbOperationException.
        /// </summary>
        public static TModel FindById<TModel, TDao>(Guid id)
            where TModel : Model.ModelBase, new()
            where TDao : ConfigurationManagement.Dao.TableDaoBase<TModel>
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                try
                {
                    return transaction.GetDao<TDao>().Read(id);
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// Records whether the manager answers.
        /// </summary>
        public static void UpdateManagerConnection(Model.Manager manager, ConnectionStatus status)
        {
            manager.ConnectionStatus = status;
            CmdbUtility.UpdateManager(manager, false);
        }
    }
}
