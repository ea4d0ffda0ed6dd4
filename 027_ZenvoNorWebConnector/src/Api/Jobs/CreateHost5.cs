/*
 * Adds requested software to host creation for API version v20151201. GetSoftwares turns
 * Request.Softwares into scenario models, and the base ExecuteJob hands these to SetSoftwares,
 * which then applies per-software options from the request.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ホストを作成する操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
    class CreateHost5 : CreateHost4
    {
        #region 公開メソッド

        /// <summary>
        /// CreateHost5 クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateHost5(Models.Requests.Jobs.v20151201.CreateHost req)
            : base(req)
        {
        }

        #endregion

        #region 保護されたメソッド / 非公開なメソッド

        internal override System.Collections.Generic.IEnumerable<ScenarioModels> GetSoftwares()
        {
            // An empty list yields null, the same answer the base hook gives for no software.
            if (Request.Softwares.IsEmpty())
            {
                // ソフトウェア指定なし。
                return null;
            }

            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();

            return softwareLogic.CreateScenarioModels(Request.Softwares);
        }

        internal override void SetSoftwares(ServerDefinition host, Scenario template, System.Collections.Generic.IEnumerable<ScenarioModels> softwares)
        {
            // The base assignment runs first so the options are applied to software already on the
            // host definition; an empty list stops right after it.
            base.SetSoftwares(host, template, softwares);

            if (Request.Softwares.IsEmpty())
            {
                // オプション変更不要。
                return;
            }

            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();

            softwareLogic.UpdateSoftwareOptions(host, Request.Softwares);
        }

        #endregion
    }
}
