/*
 * Registers the NetApp storage manager in the configuration database. It refuses the add if a
 * manager of that type already exists, and otherwise stores this one with placeholder connection
 * details and Unknown status in one committed transaction.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    class AddManager : NetAppOperationBase, IAddManager
    {
        public AddManager(Manager manager)
            : base(manager, false)
        {

        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE,
                    string.Format(Resources.TraceAddManager, Resources.Start));

                using (Transaction tran = Cmdb.Default.GetTransaction())
                {
                    ZenvoNor.ConfigurationManagement.Dao.Manager dao = tran.GetDao<ZenvoNor.ConfigurationManagement.Dao.Manager>();

                    //duplicate
                    foreach (Manager m in dao.Enumerate(ManagerType.StorageNetApp))
                    {
                        NetAppProviderLog.DebugLog(Name, DLevel.ERROR,
                            string.Format(Resources.ErrorManagerAlreadyExist, Manager.Type));
                        throw new OperationException(
                            string.Format(Resources.ErrorManagerAlreadyExist, Manager.Type));
                    }

                    /// PVMのパフォーマンス向上のため、Managerは登録時にオートネゴを行わず即応答する。
                    /// しかしIPaddress,Hostnameは直ぐ埋めないと通常監視で即が繋がらないため、
                    /// 空文字を入れておく。
                    Manager.HostName = "";
                    Manager.IpAddress = null;

                    Manager.ProductName = Resources.NetAppStorage;
                    Manager.PortNo = 0;
                    // The product name is fixed to the NetApp storage resource string, and port
                    // zero with Unknown status marks the connection as not yet known.
                    Manager.ConnectionStatus = ConnectionStatus.Unknown;

                    dao.Create(Manager);

                    tran.Commit();
                }
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE,
                    string.Format(Resources.TraceAddManager, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                // Reported to OperationBase as completed with true, as in the other NetApp
                // operations.
                OperationCompleted(true); //  ***** << needs by OperationBase.
            }
            catch (Exception e)
            {
                // ParseException wraps database access errors as CmdbOperationException and
                // returns every other exception unchanged.
                throw ParseException(Name, e);
            }
        }
    }
}
