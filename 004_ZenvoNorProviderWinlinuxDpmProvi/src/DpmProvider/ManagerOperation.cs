using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.DpmProvider.DpmLibWrapper;

namespace ZenvoNor.Provider.DpmProvider
{
    /// <summary>
    /// A DPM server (manager) in the configuration DB and its connection as the DPM library takes it.
    /// </summary>
    internal class ManagerOperation
    {
        /// <summary>The unit of work the changes are made in.</summary>
        public Transaction Session { get; set; }

        public static DpmWebSvCon ConvertToDpmWebSvCon(Manager manager)
        {
            return new DpmWebSvCon
            {
                Address = manager.IpAddress.ToString(),
                Port = manager.PortNo,
                UserName = manager.UserId,
                Password = manager.Password
            };
        }

        /// <summary>Whether the configuration DB holds the manager.</summary>
        public static bool ManagerExist(Manager manager)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>().Read(manager.Identifier) != null;
            }
        }

        /// <summary>Deletes the manager from the configuration DB; false when no row was deleted.</summary>
        public bool DeleteServer(Manager manager)
        {
            return Session.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>().Delete(manager) > 0;
        }
    }
}
