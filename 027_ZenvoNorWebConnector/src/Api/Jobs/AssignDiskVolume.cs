using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// 仮想マシンにディスクボリュームを割当てるジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class AssignDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.AssignDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// AssignDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public AssignDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.AssignDiskVolume req)
        {
            // The request is only stored here; this class overrides nothing, so what runs is
            // whatever ExecuteJobOperationBase does by default. The attribute limits it to the
            // v20141225 through v20151201 API versions.
            Request = req;
        }

        #endregion
    }
}
