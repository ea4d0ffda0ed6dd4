using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.ConfigurationManagement.Process;
using ZenvoNor.Model;
using System;
using System.Reflection;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix {
    /// <summary>
    /// Manager add process
    /// </summary>
    internal class AddManager: SymmetrixProviderBase, IAddManager {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddManager"/> class. 
        /// </summary>
        /// <param name="manager">The manager. </param>
        public AddManager(Manager manager) : base(manager, false) { }

        /// <summary>
        /// Performs the operation's actual work. 
        /// </summary>
        /// <remarks>
        /// The operation's work.Do not call directly, implements in the derived class.
        /// </remarks>
        protected override void Worker() {
            // Registers the manager in the CMDB in a single transaction. Nothing is saved unless
            // Commit is reached.
            try {
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceAddManager, Resources.Start));
                try {
                    //Adding the manager's information to the CMDB
                    using (Transaction transaction = Cmdb.Default.GetTransaction()) {
                        // ExistCmdIf runs first so that a missing or failing command-line
                        // interface aborts the operation before anything is written.
                        ExistCmdIf();
                        DuplicateManager(Manager, transaction);

                        Dao.Manager daoManager = transaction.GetDao<Dao.Manager>();
                        //Seting the manager's information
                        Manager.HostName = "";
                        Manager.IpAddress = null;
                        Manager.ProductName = Resources.Symmetrix;
                        Manager.PortNo = 0;
                        Manager.ConnectionStatus = ConnectionStatus.Normal;

                        //Add manager's information to CMDB
                        daoManager.Create(Manager);
                        transaction.Commit();
                    }
                } catch (SymcliErrorException) {
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL, Resources.ErrorManagerNotFound);
                    throw new OperationException(Resources.ErrorManagerNotFound);
                } catch (SymcliRetryOverException) {
                    SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.FATAL, Resources.ErrorManagerNotFound);
                    throw new OperationException(Resources.ErrorManagerNotFound);
                }
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceAddManager, Resources.End));
            } catch (System.Exception e) { throw ParseException(Name, e); }
        }

    }
}
