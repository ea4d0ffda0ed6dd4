/*
 * Brings a VM host back into a connected state under its management server, then records it as
 * connected in the database. If the host already reports connected, only the database is updated.
 * Otherwise a reconnect without credentials is tried first. If that fails, the reconnect is
 * retried with the host's stored user and password, or with defaults when those are empty. When
 * both attempts fail, the first attempt's exception is the one rethrown.
 */
using VimApi;
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VmMserverÆÚ‘±‚ğæ‚é‚Å‚·B
    /// </summary>
    public class ConnectVMServer : EntityOperation, IConnectVMServer
    {
        /// <summary>
        /// ƒ^ƒCƒ€ƒAƒEƒg‚Ì’l [•bw’è]
        /// </summary>
        private const int TIMEOUT = 230;

        /// <summary>
        /// Holds the host's manager entry. It is used both to find the HostSystem and as the source
        /// of reconnect credentials.
        /// </summary>
        private Manager targetEsx;
        private Machine targetMachine;

        /// <summary>
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾ŠÇ—ƒT[ƒo¨î•ñ‚ğæ“¾‚·‚é
        /// </summary>
        public Manager VMServerManager { get { return targetEsx; } }

        /// <summary>
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾‹@õî•ñ‚ğæ“¾‚·‚é
        /// </summary>
        public Machine VMServerMachine { get { return targetMachine; } }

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
        public ConnectVMServer
            (Manager manager, Manager vmServerManager,
            Machine vmServerMachine)
            : base(manager, VMwareOperation.GetTimeout("ConnectVMServer", TIMEOUT))
        {
            targetEsx = vmServerManager;
            targetMachine = vmServerMachine;
            // Read for each instance from the environment value keyed by PASSWORD_ENV_KEY, with an
            // empty string when it is not set. It is used only when targetEsx has no password of
            // its own.
            DEFAULT_PASSWD = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "");
        }

        /// <summary>
        /// ˆ—–{‘Ì
        /// </summary>
        /// <remarks>
        /// ˆ—“à—e‚½‚¾‚µAˆ—‚Ì”r‘¼§ŒäˆÈŠO‚ğ‚·‚é‚Æ‚±‚ë‚Å‚·B
        /// </remarks>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called");

            Connection vmConn = GetConnection(this.Manager);
            this.ProgressPercentage = 5;

            HostSystem host = FindHostSystem(vmConn, targetEsx);
            // The state is refreshed from the server, not taken from a cached value, so a host
            // that reconnected on its own is caught here.
            HostSystemConnectionState curConnectionState = host.RefreshConnectionState();
            if (curConnectionState == HostSystemConnectionState.connected)
            {
                DbUtil.UpdateManagerConnection(this.VMServerManager, ConnectionStatus.Connected, true);
                VMwareOperation.Trace.Log("Connection already connected");
                this.ProgressPercentage = 100;
                return;
            }

            try
            {
                // The first attempt passes no user or password, so the call relies on what the
                // server already holds for the host.
                Task task = host.ReconnectHost();
                WaitFor(task);
            }
            catch (Exception ex)
            {
                Logger.Out.Trace1(ex.Message);
                try
                {
                    // A null or empty UserId falls back to DEFAULT_USER. A null or empty Password
                    // falls back to DEFAULT_PASSWD. The chosen password is passed through
                    // Encoding.Decode before use.
                    string user = !string.IsNullOrEmpty(targetEsx.UserId) ? targetEsx.UserId : DEFAULT_USER;
                    string cipher = !string.IsNullOrEmpty(targetEsx.Password) ? targetEsx.Password : DEFAULT_PASSWD;
                    string passwd = Encoding.Decode(cipher);
                    Task task = host.ReconnectHost(user, passwd);
                    WaitFor(task);
                }
                catch (Exception dummy)
                {
                    Logger.Out.Trace1(dummy.Message);
                    // The fallback's own error is only traced. Callers receive the exception from
                    // the credential-less attempt.
                    throw ex;
                }
            }
            // Reached only after either reconnect attempt succeeds.
            DbUtil.UpdateManagerConnection(this.VMServerManager, ConnectionStatus.Connected, true);
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok");
        }
    }
}
