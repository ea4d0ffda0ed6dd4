/*
 * Adds a storage manager record to the configuration database. Worker opens a transaction and
 * calls ExistRegistry and then DuplicateManager. It then fills the connection fields with
 * placeholder values, creates the manager row and commits. Any exception, including one from those
 * checks, is converted by ParseException and rethrown.
 */
using System;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Model;
using cmdb = ZenvoNor.ConfigurationManagement;
using dao = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
	/// <summary>
	/// AddManager Operation for CALTETIX Storage.
	/// </summary>
	class AddManager : CaltetixStorageProviderBase, IAddManager
	{
		public AddManager(Manager manager)
			: base(manager, false)
		{
		}
		
		protected override void Worker()
		{
			try {
				CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, 
					string.Format(Resources.TraceAddManager, Resources.Start));

				using (cmdb.Transaction tran = cmdb.Cmdb.Default.GetTransaction())
				{
					ExistRegistry();
					DuplicateManager(Manager, tran);
			
					var managerDao = tran.GetDao<dao.Manager>();

					//このタイミングでは取得出来ない
					Manager.HostName = "";
					Manager.IpAddress = null;
					Manager.ProductName = Resources.iSM;
					Manager.PortNo = 0;

					// The manager is stored as connected (ON) even though its host name, address
					// and port are still blank at this point.
					Manager.ConnectionStatus = ConnectionStatus.ON;
					managerDao.Create(Manager);

					tran.Commit();
				}

				CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.TRACE, 
					string.Format(Resources.TraceAddManager, Resources.End));
			} catch(Exception e) {
				throw ParseException(this.Name, e);
			}
		}
	}
}
