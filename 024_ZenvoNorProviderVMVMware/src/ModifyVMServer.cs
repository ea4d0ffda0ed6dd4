/*
 * Checks new connection settings for a VM host's management server before saving them. A URL is
 * built from targetManager, and its reachability is tested. A login is then tried with the user
 * and the decoded password. Only if both succeed is the manager written through
 * CmdbUtility.UpdateManager. Any failure throws before the write, so stored settings stay
 * unchanged.
 */
using System;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;
using MachineDao = ZenvoNor.ConfigurationManagement.Dao.Machine;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VmMserver‚Ì“o˜^î•ñ‚ğ•ÏX‚µ‚Ü‚·B
    /// </summary>
    public class ModifyVMServer : ManagerOperation, IModifyVMServer
    {
        /// <summary>
        /// ƒ^ƒCƒ€ƒAƒEƒg‚Ì’l [•bw’è]
        /// </summary>
        private const int TIMEOUT = 60;

        private Manager targetManager;
        private Machine targetMachine;

        public Manager VMServerManager
        {
            get
            {
                return targetManager;
            }
        }
        /// <summary>
        /// ˆ—‘ÎÛ‚Ì‹@é‚Ì‹@ézî•ñ‚ğæ“¾‚µ‚Ü‚·B
        /// </summary>
        public Machine VMServerMachine
        {
            get
            {
				return targetMachine;
            }
        }
        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^‚Å‚·B
        /// </summary>
        /// <param name="Manager">
        /// ˆ—‘ÎÛ‚É‚Ä—LŒø‚ÈŠÇ—ƒT[ƒo‚Ìî•ñ‚ğÔ‚µ‚Ü‚·B
        /// </param>
        /// <param name="VMServerManager">
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾ŠÇ—ƒT[ƒo¨î•ñB
        /// </param>
        /// <param name="VMServerMachine">
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾‹@õî•ñB
        /// </param>
        public ModifyVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine)
            : base(manager, TIMEOUT)
        {
            targetManager = vmServerManager;
            targetMachine = vmServerMachine;
        }

        /// <summary>
        /// ˆ—–{‘Ì
        /// </summary>
        /// <remarks>
        /// ˆ—“à—e‚½‚¾‚µAˆ—‚Ì”r‘¼§ŒäˆÈŠO‚ğ‚·‚é‚Æ‚±‚ë‚Å‚·B
        /// </remarks>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.VMServerManager.HostName);

            // The URL, the user and the password all come from the new values.
            Manager currentManager = GetManager(targetManager.Identifier);

            DbUtil.FindById<Machine, MachineDao>(targetMachine.Identifier);

            // The URL comes from VMwareOperation.BuildUrl on the new manager values, and the same
            // string is used for both checks below.
            string newUrl = VMwareOperation.BuildUrl(targetManager).ToString();
            string newUser = targetManager.UserId;
            // The stored password is held encoded, and it is decoded only for the login check.
            string newPwd = ZenvoNor.Encoding.Decode(targetManager.Password);

            // An unreachable URL stops the operation with InvalidManagerUrl, and no login is
            // tried.
            bool isAlive = HostSystem.IsAlive(newUrl);
            if (!isAlive)
            {
                // –¢Ú‘±
                VMwareOperation.Trace.Log("Connectivity check for the new url is failure.");
                throw new OperationException(Resource.InvalidManagerUrl);
            }
            try
            {
                Connection.CheckConnectivity(new Uri(newUrl), newUser, newPwd);
            }
            catch (Exception e)
            {
                VMwareOperation.Trace.Log("Connectivity check for the new account is failure.");
                VMwareOperation.Trace.Log("Reason : " + e.Message);
                // The inner exception's message is logged as well, since it may hold the
                // underlying reason. The bare throw then rethrows the original exception
                // unchanged.
                if (e.InnerException != null)
                {
                    VMwareOperation.Trace.Log("Reason : " + e.InnerException.Message);
                }
                throw;
            }
            // Progress moves to 50 only after both checks pass, and to 100 once the manager record
            // is updated.
            this.ProgressPercentage = 50;
            CmdbUtility.UpdateManager(targetManager, true);
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + targetManager.HostName);

        }
    }
}
