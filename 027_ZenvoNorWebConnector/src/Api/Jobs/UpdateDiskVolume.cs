using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ディスクボリュームの割当として、値を更新するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class UpdateDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.UpdateDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// UpdateDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public UpdateDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.UpdateDiskVolume req)
        {
            // Only stores the request; no values are checked or normalised in this constructor.
            Request = req;
        }

        #endregion
    }
}
