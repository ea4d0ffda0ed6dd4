using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using System;
using System.Reflection;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// Add Clarix.
    /// </summary>
    internal class AddManager : ClarixProviderBase, IAddManager
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="manager">Target manager.</param>
        public AddManager(Manager manager)
            : base(manager, false)
        {
        }

        /// <summary>
        ///     Worker.
        /// </summary>
        protected override void Worker()
        {
            // The checks run inside the transaction, so if either one throws, nothing is created.
            try
            {
                // Trace AddManager Start.
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceAddManager, Resources.Start));

                // Begin transaction.
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    //Confirm that Storage Setting Module is Installed
                    ExistRegistry();

                    //Check if manager already exists
                    DuplicateManager(base.Manager, transaction);

                    // Manager dao;
                    Dao.Manager managerDao = transaction.GetDao<Dao.Manager>();

                    //Fix information of manager
                    base.Manager.HostName = "";
                    // A Clarix manager is saved with no host, IP address or port; its fields are
                    // fixed values and caller input is overwritten.
                    base.Manager.IpAddress = null;
                    // The product name is always set to Clarix, whatever the caller gave.
                    base.Manager.ProductName = Resources.Clarix;
                    // Port 0 means that no port is used.
                    base.Manager.PortNo = 0;
                    // A new manager always starts with Normal status, because no connection is
                    // tested here.
                    base.Manager.ConnectionStatus = ConnectionStatus.Normal;

                    // Save information of new manager.
                    managerDao.Create(base.Manager);

                    // Commit.
                    transaction.Commit();
                }

                // Trace AddManager End.
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,
                    string.Format(Resources.TraceAddManager, Resources.End));
            }
            catch (Exception e)
            {
                // Parse exception. Raise ModuleException.
                throw ParseException(this.Name, e);
            }
        }
    }
}
