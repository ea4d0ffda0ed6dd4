using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ホストを作成する操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
    class CreateHost3 : CreateHost2
    {
        #region 公開メソッド

        /// <summary>
        /// CreateHost3 クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateHost3(Models.Requests.Jobs.v20151201.CreateHost req)
            : base(req)
        {
        }

        #endregion
    }
}
