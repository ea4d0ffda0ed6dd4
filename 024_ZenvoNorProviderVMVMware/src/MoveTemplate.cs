/*
 * Moves a VM template to another ESX host by unregistering it and registering the same vmx file
 * under the destination datacenter's VM root folder. WorkerImpl first confirms the template has no
 * active task and reads its config file path, because the path cannot be read from the server once
 * the template is unregistered. After the registration task finishes, the database link between
 * the template and its host is switched to the new ESX host.
 */
using VimApi;
using ZenvoNor;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// 仮想テンプレートを別サーバへ移動させる処理を表します。
    /// </summary>
    public partial class MoveTemplate : EntityOperation, IMoveTemplate
    {
		#region "定数/変数"

		/// <summary>
		/// 仮想テンプレートのコピーにかかるタイムアウト時間です。
		/// </summary>
		const int TIMEOUT = 1800;

		/// <summary>
		/// 移動対象となるテンプレートです。
		/// </summary>
		Scenario scenario;

		/// <summary>
		/// 移動先となるESXです。
		/// </summary>
		Manager esxManager;

		/// <summary>
		/// 移動先となるESXの物理マシン情報です。
		/// </summary>
		Machine esxMachine;

		/// <summary>
		/// 移動先のデータストアです。
		/// </summary>
		DiskPartition datastore;

		#endregion

		#region "プロパティ"

		/// <summary>
		/// 移動対象となるテンプレートを取得します。
		/// </summary>
		public Scenario Template
		{
			get
			{
				return scenario;
			}
		}

		/// <summary>
		/// 移動先となるESXを取得します。
		/// </summary>
		public Manager VMServerManager
		{
			get
			{
				return esxManager;
			}
		}

		/// <summary>
		/// 移動先となるESXの物理マシン情報を取得します。
		/// </summary>
		public Machine VMServerMachine
		{
			get
			{
				return esxMachine;
			}
		}

		/// <summary>
		/// 移動先のデータストアを取得します。
		/// </summary>
		public DiskPartition Datastore
		{
			get
			{
				return datastore;
			}
		}

		#endregion

		#region "コンストラクタ"

		/// <summary>
		/// 初期化子です。
		/// </summary>
		/// <param name="manager">物理マシン管理情報</param>
		/// <param name="scenario">移動対象となるテンプレート</param>
		/// <param name="vmServerManager">移動先となるESX</param>
		/// <param name="vmServerMachine">移動先となるESXの物理マシン情報</param>
		/// <param name="datastore">移動先のデータストア</param>
		public MoveTemplate(Manager manager, Scenario scenario,
			Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
			: base(manager, VMwareOperation.GetTimeout("Move", TIMEOUT))
		{
			this.scenario = scenario;
            esxManager = vmServerManager;
            esxMachine = vmServerMachine;
            this.datastore = datastore;
		}

		#endregion

        #region "サブプロシージャ"

        /// <summary>
        /// エントリーポイントを実装します。
        /// </summary>
		protected override void WorkerImpl()
		{
			VMwareOperation.Trace.Log("called : " + Template.Name);

			Connection conn = GetConnection(Manager);

			ProgressPercentage = 5;

			// テンプレートを特定する。
			VirtualMachine vm = FindTemplate(conn, scenario);
            // サービステンプレートに対しタスクが存在していないか確認する
            CheckNoActiveTask(vm);

            // テンプレートを退避させ の前処理
            var vmConfigPath = vm.RefreshConfigFile(); 
            // The path is checked before Unregister, since an unregistered template without a path
            // could not be registered again.
            VMwareOperation.Trace.AssertNotNull(vmConfigPath, "VM configuration file path");

            // Unregistering removes the template only from inventory; its files stay where the
            // saved path points.
            vm.Unregister();         
			ProgressPercentage = 50;

			// テンプレートを指定ストレージと関連しているVMサーバに登録
			HostSystem dstHost = FindHostSystem(conn, esxManager);
			Datacenter datacenter = Datacenter.GetParentDatacenter(dstHost);
			Folder folder = datacenter.GetVmRootFolder();
            ProgressLimit = 90;

			// No resource pool is given, and the destination host is passed explicitly.
			Task task = folder.RegisterVM(null, dstHost, vmConfigPath);
			// The database link is changed only after the registration task has finished.
			WaitFor(task);

			// 関連ストレージを変更する
            DbUtil.ExchangeScenarioRelatedManager(scenario, esxManager);

			ProgressPercentage = 100;
			VMwareOperation.Trace.Log("ok : " + Template.Name);
        }

		#endregion

    }
}
