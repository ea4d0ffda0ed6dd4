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
    /// Manager modification process
    /// </summary>
    internal class ModifyManager: SymmetrixProviderBase, IModifyManager {
        /// <summary>
        /// Get a flag that determines whether or not change the password. 
        /// </summary>
        /// <value>
        /// <c>true</c> Change the password. <c>false</c> Do not change password. 
        /// </value>
        /// <returns>
        /// <c>true</c> Change the password. <c>false</c> Do not change password. 
        /// </returns>
        public bool UpdatePassword {
          // Always false, so the stored password is never changed by this operation.
          get { return false; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyManager"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public ModifyManager(Manager manager) : base(manager, false) { }

        /// <summary>
        /// Rewrites the manager with the same fixed local connection values used when it was added.
        /// ConnectionStatus is left untouched.
        /// </summary>
        protected override void Worker() {
            try {
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceModifyManager, Resources.Start));
                //Update process of the manager's information
                using (Transaction transaction = Cmdb.Default.GetTransaction()) {
                    Dao.Manager daoManager = transaction.GetDao<Dao.Manager>();
                    //Seting the manager's information
                    Manager.HostName = "";
                    Manager.IpAddress = null;
                    Manager.ProductName = Resources.Symmetrix;
                    Manager.PortNo = 0;
                    daoManager.Update(Manager, UpdatePassword);
                    transaction.Commit();
                }
                SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceModifyManager, Resources.End));
            } catch(System.Exception e){ throw ParseException(Name, e); }
        }
    }
}
