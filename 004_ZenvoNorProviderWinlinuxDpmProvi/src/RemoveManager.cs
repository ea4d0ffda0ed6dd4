/*
 * Removes a DPM server manager: it rejects other manager types, takes the server out of the DPM
 * library when it exists there, then deletes its record inside a CMDB transaction. Any failure,
 * including the type check, is logged and rethrown as a CmdbOperationException carrying the
 * manager's IP address and the inner message.
 */
using System;
using System.Linq;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.DpmProvider;
using ZenvoNor.Provider.DpmProvider.DpmLibWrapper;

namespace ZenvoNor.Provider.WinlinuxDpmProvider
{
    /// <summary>
    /// マネージャ除去クラス
    /// </summary>
    internal class RemoveManager : OperationBase, IRemoveManager
    {
        /// <summary>
        /// マネージャ除去クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="manager">マネージャ</param>
        public RemoveManager(Manager manager)
            : base(manager, false)
        {
        }

        /// <summary>
        /// マネージャ除去操作のワーカー実体。
        /// </summary>
        protected override void Worker()
        {
            string fnc = DpmProvider.Utility.GetClassName();
            try
            {
                DpmProviderLog.Begin(fnc);
                // Only DpmServer managers can be removed; the ArgumentException thrown here is
                // caught below and wrapped like any other failure.
                if (Manager.Type != ManagerType.DpmServer)
                {
                    DpmProviderLog.Error(fnc, "ERROR ManagerType: " + Manager.Type.ToString());
                    throw new ArgumentException(DpmProvider.Resources.PVM_DPM_SUBSYSTEM_NOT_DELETE);
                }

                DpmProviderLog.Manager(fnc, Manager);

                WinlinuxDpmApi dpmLib = new WinlinuxDpmApi();

                uint errorCode = 0;
                string errorMessage = "";
                DpmWebSvCon webConnecter = ManagerOperation.ConvertToDpmWebSvCon(Manager);

                // When the manager does not exist, the library call is skipped and the CMDB record
                // is still deleted.
                if (ManagerOperation.ManagerExist(Manager))
                {
                    // Passing false for the first flag removes the server from the library; on
                    // failure the library's error text becomes the exception message.
                    if (!dpmLib.SetWebServer(webConnecter, false, false, ref errorCode, ref errorMessage))
                    {
                        DpmProviderLog.Error(fnc, string.Format("ERROR Failed to delete DPMServer from DPMLib: {0} {1}", Manager.IpAddress.ToString(), errorMessage));
                        throw new Exception(errorMessage);
                    }
                }

                using (Transaction trans = Cmdb.Default.GetTransaction())
                {
                    ManagerOperation op = new ManagerOperation()
                    {
                        Session = trans
                    };

                    // The transaction commits only when the delete succeeds; otherwise it is
                    // disposed without a commit.
                    if (op.DeleteServer(Manager))
                    {
                        trans.Commit();
                    }
                    else
                    {
                        DpmProviderLog.Error(fnc, string.Format("ERROR Failed to delete DPMServer from cmdb: {0}", Manager.IpAddress.ToString()));
                        // Calls SetWebServer again with the first flag true, the reverse of the
                        // earlier call, and ignores its result before throwing.
                        dpmLib.SetWebServer(webConnecter, true, false, ref errorCode, ref errorMessage);
                        throw new Exception();
                    }
                }

                DpmProviderLog.End(fnc);
            }
            catch (Exception ex)
            {
                DpmProviderLog.Exception(fnc, ex);
                throw new CmdbOperationException(string.Format(DpmProvider.Resources.PVM_DPM_MANAGER_REMOVE_ERR, Manager.IpAddress.ToString(), ex.Message));
            }
        }
    }
}
