/*
 * Prepares a standalone ESXi host: it waits for an optional delay, connects through the
 * hypervisor's manager, refreshes the host configuration and assigns a license when the custom
 * profile carries a product id. A failed license assignment is reported as a notice and does not
 * fail the operation. The base receives 5 * 60 = 300 as the timeout, and progress is set to 5 and
 * then 100.
 */
using System;
using System.Threading;

using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    /// <summary>
    /// スタンドアロンESXi HypervisorのInitializeVMServerオペレーション
    /// 非同期処理で実行されます。
    /// </summary>
    public class InitializeVMServer : EntityOperation, IInitializeVMServer
    {
        #region Constants
        //タイムアウト時間
        private const int TIMEOUT = 5 * 60;
        #endregion

        #region Properties

        /// <summary>
        /// 操作対象のマネージャのESXiサーバを示すオブジェクトを取得します。
        /// </summary>
        public Manager VMServerManager
        {
            get;
            private set;
        }

        /// <summary>
        /// 操作対象のマネージャのESXiサーバ配置物の物理サーバを示すマシンオブジェクトを取得します。
        /// </summary>
        public Machine VMServerMachine
        {
            get;
            private set;
        }

        /// <summary>
        /// サーバ定義モデルを取得、設定します。
        /// </summary>
        public ServerDefinition ServerDefinition
        {
            get;
            private set;
        }

        /// <summary>
        /// カスタムプロファイルモデルを取得、設定します。
        /// </summary>
        public CustomProfile CustomProfile
        {
            get;
            private set;
        }

        /// <summary>
        /// ライセンスキーを取得します。
        /// </summary>
        private String licenseKey
        {
            get
            {
                // The key is null without a custom profile or organized definition, and a null or
                // empty key skips license assignment.
                return (CustomProfile == null || CustomProfile.OrganizedDefinition == null) ? null :
                    CustomProfile.OrganizedDefinition.ProductId;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャオブジェクト</param>
        /// <param name="vmServerManager">ESXiサーバのマネージャオブジェクト</param>
        /// <param name="vmServerMachine">ESXiサーバ配置物の物理サーバを示すマシンオブジェクト</param>
        /// <param name="serverDefinition">サーバ定義オブジェクト</param>
        public InitializeVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine,
            ServerDefinition serverDefinition, CustomProfile customProfile)
            : base(manager, TIMEOUT)
        {
            VMServerManager = vmServerManager;
            VMServerMachine = vmServerMachine;
            ServerDefinition = serverDefinition;
            CustomProfile = customProfile;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// 実装メソッドです。
        /// Hypervisorのライセンス登録を行います。
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called");
            // The WaitBeforeInit registry value is in seconds and defaults to 0; only a positive
            // value delays, multiplied by 1000 for Thread.Sleep.
            int wait = RegistryUtility.TryGetDword("WaitBeforeInit", 0);
            if (wait > 0)
                Thread.Sleep(wait * 1000);

            //ESXiサーバの物理ノードマシンのManagedObject取得
            Connection conn = this.GetConnection(this.VMServerManager);

            base.ProgressPercentage = 5;

            // The host matching the physical machine is found over the hypervisor connection.
            HostSystem host = this.FindHostSystem(conn, this.VMServerMachine);
            // ESX側の設定と整合性が取れないので、再取得する
            host.RefreshConfig();

            //Hypervisorのライセンス登録
            LicenseManager licMgr = conn.LicenseManager;
            if( !String.IsNullOrEmpty(licenseKey))
            {
                try
                {
                    // Any exception here becomes a Notice-level message and log entry, and the
                    // operation continues to 100.
                    host.UpdateAssignedLicense(licMgr, licenseKey);
                }
                catch (Exception ex)
                {
                    String message = String.Format(Resource.ConfigureEsxLicenseFailed, ex.Message);
                    NotifyMessage(EventHistoryLevel.Notice, message);
                    VMwareOperation.Trace.Log(message);
                    // 出来なくても諦めて続行
                }
            }
            base.ProgressPercentage = 100;

            VMwareOperation.Trace.Log("ok");
        }
        #endregion
    }
}
