/*
 * Names the new VM after VMName when the request gives one and after the host name otherwise, for
 * API versions v20121020 to v20130406. Every other step is inherited from CreateHost.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ホストを作成する操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20130406)]
    class CreateHost2 : CreateHost
    {
        #region 公開メソッド

        /// <summary>
        /// CreateHost2 クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateHost2(Models.Requests.Jobs.v20151201.CreateHost req)
            : base(req)
        {
        }

        #endregion

        #region 保護されたメソッド / 非公開なメソッド

        internal override void SetMachineName(Machine m)
        {
            // A blank VMName, such as spaces only, counts as absent and falls back to HostName
            // with a trace entry.
            if (Request.VMName.IsNotBlank())
            {
                m.Name = Request.VMName;

                return;
            }

            Logger.Trace("VMName not specified. use HostName ({0}) instead.", Request.HostName);

            m.Name = Request.HostName;
        }

        #endregion
    }
}
