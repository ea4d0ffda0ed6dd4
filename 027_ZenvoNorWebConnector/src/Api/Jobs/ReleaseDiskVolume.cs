using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// 仮想マシンからディスクボリュームを切り離すジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class ReleaseDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ReleaseDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// ReleaseDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public ReleaseDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ReleaseDiskVolume req)
        {
            // Only stores the request for the base class; no checks are made here, so a null
            // request is stored as is.
            Request = req;
        }

        #endregion
    }
}
