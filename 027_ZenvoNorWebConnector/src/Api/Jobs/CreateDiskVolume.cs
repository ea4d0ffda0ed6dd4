using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ディスクボリュームを作成するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class CreateDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CreateDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// CreateDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CreateDiskVolume req)
        {
            // Only stores the request; this class overrides nothing, so execution is left entirely
            // to the base class.
            Request = req;
        }

        #endregion
    }
}
