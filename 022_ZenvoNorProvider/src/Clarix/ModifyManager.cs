/*
 * Saves a Clarix manager record inside one committed transaction, with its host name, address and
 * port reset and its product name set to the Clarix resource text. The UpdatePassword property
 * declared here always returns false, and it is the flag handed to the manager DAO's Update call.
 * Any failure is passed through ParseException and rethrown.
 */
using System;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// ClarixProvider Class for Upate Manager Operation
    /// </summary>
    /// <remarks>
    /// 更新管理操作を実装したClarixProviderクラス。
    /// </remarks>
    internal class ModifyManager : ClarixProviderBase, IModifyManager
    {
        #region Constants

        /// <summary>
        /// Update Flag Constant
        /// </summary>
        /// <remarks>
        /// Password is not updated
        /// </remarks>
        public new bool UpdatePassword
        {
            // Declared with new, so only code reaching it through a ModifyManager reference sees
            // false; a caller holding a ClarixProviderBase reference gets the base property.
            get
            {
                return false;
            }
        }
        
        #endregion

        #region Constructor

        /// <summary>
        /// ModifyManager Constructor.
        /// </summary>
        /// <param name="manager">Manager data being operated</param>
        public ModifyManager(Model.Manager manager)
            : base(manager, false)
        {
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// ClarixProviderBase worker
        /// </summary>
        /// <remarks>
        /// 更新管理操作のワーカメソッドの実装
        /// </remarks>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceModifyManager, Resources.Start));


                using (ConfigurationManagement.Transaction t = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    Dao.Manager managerDao = t.GetDao<Dao.Manager>();

                    // These assignments change base.Manager itself before the update, so HostName
                    // becomes empty, IpAddress null and PortNo 0, whatever values the caller set.
                    base.Manager.HostName = "";
                    base.Manager.IpAddress = null;
                    base.Manager.ProductName = Resources.Clarix;
                    base.Manager.PortNo = 0;

                    // Inside this class UpdatePassword resolves to the hiding property above, so
                    // false is always passed.
                    managerDao.Update(Manager, UpdatePassword);

                    t.Commit();
                }

                ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, String.Format(Resources.TraceModifyManager, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(this.Name, e);
            }
        }
        #endregion
    }
}
