/*
 * Passes a user name and password, given as the two required parameters, to the proxy's
 * ReflectLDAPUserInformation call. It returns the job id that call yields as the command result.
 */
using System.Collections.Generic;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// LDAPユーザーを反映させる処理を行う
    /// </summary>
    [CommandAttribute("sync ldapuser", Help = "COMMANDSyncLDAPUser",
         Description = "TargetSyncLDAPUser")]
    [CommandConstantsAttribute(MinParamNumber = 2, MaxParamNumber = 2)]
    [ConcealLog(Locations = new int[] { 2 })]
    class SyncLDAPUser : CommandBase
    {
        private string userName;
        private string passWord;

        #region Override Method
        /// <summary>
        /// パラメータ解析
        /// </summary>
        /// <param name="args">引数 List<string></param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            this.userName = CommandParams[0];
            this.passWord = CommandParams[1];

            return true;
        }

        /// <summary>
        /// Commandボディの実装
        /// </summary>
        /// <returns></returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            string jobId = null;
            // The returned job id becomes the command's result; a null or empty id is logged as
            // Not Job and is still returned as it is.
            jobId = Context.Instance.Proxy.ReflectLDAPUserInformation(this.userName, this.passWord);
            Logger.DebugLogging(string.IsNullOrEmpty(jobId) ? "Not Job" : "job id = " + jobId);

            Logger.CompleteMessage();

            return jobId;
        }
        #endregion
    }
}
