/*
 * Deletes disk volumes from one disk array as a job. The array is resolved by name and serial
 * number, and the volumes by names and numbers inside it. The client then receives the array's
 * identifier together with the identifiers of all found volumes.
 */
using ZenvoNor.WebConnector.Base.Extensions;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ディスクボリュームを削除するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class DeleteDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.DeleteDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// DeleteDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public DeleteDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.DeleteDiskVolume req)
        {
            Request = req;

            // This runs in the constructor, so RemoveEmpty has already been applied to Names
            // before ExecuteJob validates or looks anything up.
            Request.Names.RemoveEmpty();
        }

        #endregion

        #region 保護されたメソッド

        protected override string ExecuteJob()
        {
            // validation
            Models.Validator.DeleteDiskVolumeValidator.Validate(Request);

            // log input
            this.Logger.Info("DiskArray = {0}, SerialNumber = {1}", Request.DiskArray, Request.SerialNumber);
            this.Logger.Info("Names = [{0}], Numbers = [{1}]", Request.Names.Join(", "), Request.Numbers.Join(", "));

            var storageLogic = LogicFactory.Get<Logics.IStorageLogic>();
            var array = storageLogic.FindDiskArray(Request.DiskArray, Request.SerialNumber);
            var volumes = storageLogic.FindDiskVolumes(array, Request.Names, Request.Numbers);

            // All volumes go into one client call, which returns one result.
            return Client.DeleteDiskVolume(array.Identifier, volumes.Select(e => e.Identifier).ToArray());
        }

        #endregion
    }
}
