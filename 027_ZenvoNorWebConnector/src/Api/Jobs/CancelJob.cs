/*
 * Cancels a job by ID and answers with the job's detail. A blank ID is rejected as a bad request.
 * A job that has already completed is returned unchanged without a cancel call. Any other job is
 * cancelled through the client, the status becomes 202 Accepted, and the detail is read again.
 */
using System;
using System.Net;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ジョブを中断する操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20151201)]
    class CancelJob : WebOperationBase<JobDetail>
    {
        #region プロパティ

        /// <summary>
        /// ジョブ ID を取得または設定します。
        /// </summary>
        /// <value>
        /// ジョブ ID
        /// </value>
        public string JobId { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// CancelJob クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="jobId">ジョブ ID</param>
        public CancelJob(string jobId)
        {
            JobId = jobId;
        }

        #endregion

        #region 保護されたメソッド

        /// <summary>
        /// 操作の内容を実行します。
        /// </summary>
        /// <returns>何らかの結果が返された場合は <see cref="System.Object"/> インスタンスを返します。結果が返されない場合は null を返します。</returns>
        /// <exception cref="HttpBadRequestException">JobId パラメータが存在しない場合</exception>
        /// <exception cref="HttpNotFoundException">ジョブが存在しない場合</exception>
        internal override JobDetail InvokeImpl()
        {
            if (JobId.IsBlank())
            {
                throw new HttpBadRequestException("Missing JobId parameter.");
            }

            var jobLogic = LogicFactory.Get<IJobLogic>();
            var jobInfo = jobLogic.GetJobDetail<JobDetail>(JobId);

            // A completed job is returned without setting HttpStatusCode, so a 202 tells the
            // caller that a cancel was actually issued.
            if (jobInfo.Completed)
            {
                Logger.Info("Job already completed: JobId = {0}", JobId);

                return jobInfo;
            }

            Client.CancelJob(JobId);

            HttpStatusCode = HttpStatusCode.Accepted;

            // The detail is read again after the cancel so the response shows the job's state at
            // that point, not the detail fetched above.
            return jobLogic.GetJobDetail<JobDetail>(JobId);
        }

        #endregion
    }
}
