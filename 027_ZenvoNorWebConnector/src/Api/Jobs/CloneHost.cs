/*
 * Clones an existing virtual machine into a new one named by the request, as a job. The source VM
 * is found from its host designator and the target VM server from HostSystem. The datastore is
 * looked up within that server, so the server must be resolved before the datastore. The client
 * then copies the machine and returns the job's result.
 */
using ZenvoNor.Common;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// 既存の仮想マシンからゲストＯＳと全てのアプリケーションをクローンして新しい仮想マシンを作成するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class CloneHost : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CloneHost Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// CloneHost クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CloneHost(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CloneHost req)
        {
            Request = req;
        }

        #endregion

        #region 保護されたメソッド / 非公開なメソッド

        protected override string ExecuteJob()
        {
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // validation
            Models.Validator.CloneHostValidator.Validate(Request);

            // log input
            this.Logger.Info("Host = {0}", Request.Host);
            this.Logger.Info("VMName = {0}", Request.VMName);
            this.Logger.Info("HostSystem = {0}", Request.HostSystem);
            this.Logger.Info("Datastore = {0}", Request.Datastore);

            // the source VM, the VM server and the datastore of the clone
            var source = LogicFactory.Get<Logics.IHostLogic>().GetVMByHostDesignator(Request.Host);
            // Unlike CreateHost4.GetVMServer, the GetVMServer here does not treat a blank
            // HostSystem as automatic choice; the name goes straight to the logic.
            var vms = GetVMServer();
            var datastore = LogicFactory.Get<Logics.IDatastoreLogic>().GetDatastore(vms, Request.Datastore);

            // Only the name is set on the new Machine. The source machine, the server and the
            // datastore are passed by identifier.
            return Client.CopyVirtualMachine(new Machine { Name = Request.VMName }, source.Machine.Identifier, vms.Identifier, datastore.Identifier);
        }

        private Machine GetVMServer()
        {
            var vmsLogic = LogicFactory.Get<Logics.IVmsLogic>();

            return vmsLogic.GetVMServer(Request.HostSystem);
        }

        #endregion
    }
}
