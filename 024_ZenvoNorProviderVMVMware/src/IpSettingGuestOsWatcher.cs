using ZenvoNor.Provider;
using System;
using VimApi;
using System.Threading;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// IP Address Setting monitor class.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// VMware統合管理エージェントが監視する有効にするには「<see cref="VMwareOperation.WaitCondition()" />」から
    /// 呼び出されていることが必須です。
    /// </para>
    /// </remarks>
    class IpSettingGuestOsWatcher : IWatcherHelper
    {
        VirtualMachine target = null;
        readonly bool CheckAllNicAssignedIp = false;
        string threadId = "No Thread ID";

        internal IpSettingGuestOsWatcher(VirtualMachine vm)
        {
            this.target = vm;
            this.CheckAllNicAssignedIp = RegistryUtility.EnableCheckAllNicAssignedIp;
            this.threadId = "parent thread = " + Thread.CurrentThread.ManagedThreadId;
            VMwareLogger.Trace1.Log("parent thread = " + this.threadId);
        }

        /// <summary>
        /// IP Address Setting or not Guest Operating System monitor method.
        /// </summary>
        /// 
        /// <remarks>
        /// Probe whether
        /// <see cref="VMwareOperation.WaitCondition()" /> IP Address Setting or not is completed.
        /// </remarks>
        /// 
        /// <param name="op">
        /// VMware統合管理用エージェント自体を参照する
        /// </param>
        /// 
        /// <returns><c>true</c> if don't have to wait any longer, otherwise <c>false</c>.</returns>
        /// 
        /// <exception cref="VMwareException">
        /// Connection's information is illegal.
        /// </exception>
        /// <exception cref="VMwareWebException">
        /// Session authentication failed.
        /// </exception>
        public bool Check(VMwareOperation op)
        {
            VMwareLogger.Trace5.Log(this.threadId);

            // Unlike IpConfigurationWatcher, toolsNotRunning does not end the wait here; it falls
            // through to the address checks.
            if (this.target.RefreshToolsStatus() == VirtualMachineToolsStatus.toolsNotInstalled)
            {
                VMwareLogger.Trace5.Log("VMware Tools is not installed.");
                return true;
            }
            // By default one reported guest address is enough; with the registry option set, every
            // NIC must have an address.
            if (!this.CheckAllNicAssignedIp)
            {
                // ゲストOSに設定されているNetworkがすべてDHCP利用設定前提の場合に使用される。
                string address = this.target.RefreshIPAddress();
                // If no primary address is reported yet, the per-NIC check below still runs, so
                // either route can end the wait.
                if (!string.IsNullOrEmpty(address))
                {
                    VMwareLogger.Trace5.Log("GuestInfo Ip Address:" + address);
                    return true;
                }
            }

            // NICのGuest情報を取得し、正常に取得できなかった場合はチェック失敗とする。
            GuestNicInfo[] info = this.target.RefreshNicInfo();
            if (info == null || info.Length <= 0)
            {
                VMwareLogger.Trace5.Log("GuestNicInfo is not available.");
                return false;
            }

            foreach (GuestNicInfo nic in info)
            {
                // Every NIC must have a non-null address list containing no blank entry; a single
                // NIC that fails keeps the wait going.
                if (nic != null &&
                    nic.ipAddress != null &&
                    !Array.Exists<string>(nic.ipAddress, i => string.IsNullOrWhiteSpace(i)))
                {
                    continue;
                }

                return false;
            }

            // Outputs log.
            foreach (GuestNicInfo nic in info)
            {
                // Safe to enumerate here because the loop above has already returned false for any
                // null NIC or null address list.
                foreach (string address in nic.ipAddress)
                {
                    VMwareLogger.Trace5.Log("GuestNicInfo Ip Address:" + address);
                }
            }

            return true;
        }
    }
}
