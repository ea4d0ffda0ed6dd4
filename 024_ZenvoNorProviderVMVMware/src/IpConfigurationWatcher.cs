/*
 * Serves as a wait condition that polls a virtual machine until every requested IP address shows
 * up in its guest NIC info. The constructor copies the requested addresses and indexes the VM's
 * NIC devices by key. Each Check call bumps the caller's progress, reads the VMware Tools status,
 * gathers all reported guest addresses into a reused list and requires each requested address to
 * be present. Returning true ends the wait; false asks for another poll.
 */
using System;
using ZenvoNor.Provider;
using System.Collections.Generic;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// <see cref="VMwareOperation.WaitCondition()"/>で使用される<see cref="IWatcherHelper"/>。
    /// <see cref="VirtualMachine"/>が所有する、全てのネットワークインタフエースに指定したIPアドレスが
    /// 割り振られていることを確認する。
    /// </summary>
    public class IpConfigurationWatcher : IWatcherHelper
    {
        #region フィールド
        VirtualMachine target = null;
        List<string> targetAddrs = null;
        /// <summary>
        /// Cleared and rebuilt on every Check call, so addresses seen in an earlier poll never
        /// count.
        /// </summary>
        List<string> currentAddrs = null;
        /// <summary>
        /// Check only reads its count, to decide whether missing guest NIC info means failure.
        /// </summary>
        Dictionary<int, VimApi.VirtualEthernetCard> nicDevices = null;
        #endregion フィールド

        #region メソッド
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="vm">監視対象の仮想マシン。</param>
        /// <param name="addresses">指定するIPアドレスを格納した配列。</param>
        public IpConfigurationWatcher(VirtualMachine vm, string[] addresses)
        {
            this.target = vm;
            this.targetAddrs = new List<string>(addresses);
            this.currentAddrs = new List<string>();

            VimApi.VirtualEthernetCard[] devices = vm.GetNicDeviceInfo();
            this.nicDevices = new Dictionary<int, VimApi.VirtualEthernetCard>(devices.Length);
            for (int i = 0; i < devices.Length; i++)
            {
                int key = devices[i].key;
                // Dictionary.Add throws on a repeated key, so two NICs sharing a device key would
                // make construction fail.
                this.nicDevices.Add(key, devices[i]);
            }
        }

        /// <summary>
        /// 実際にチェックを行うメソッド。
        /// </summary>
        /// <param name="op">監視元となるVMwareオペレーションのインスタンス。</param>
        /// <returns>処理が正常終了した場合はtrue、処理を継続する場合はfalse</returns>
        /// <exception cref="VMwareException">VMware Web APIよりスローされる例外。</exception>
        public bool Check(VMwareOperation op)
        {
            op.IncrementProgress(1);

            // VMwareToolsのステータス取得を行い、
            // ステータスがインストールされていない、或いはツールが使用できない場合はチェック終了とする。
            VirtualMachineToolsStatus status = target.RefreshToolsStatus();
            // Missing Tools ends the wait at once with true, because no guest addresses can be
            // reported. Stopped Tools keeps waiting. Any other status falls through to the address
            // check.
            switch (status)
            {
                case VirtualMachineToolsStatus.toolsNotInstalled:
                    VMwareLogger.Trace5.Log("VMware Tools is not installed.");
                    return true;
                case VirtualMachineToolsStatus.toolsNotRunning:
                    VMwareLogger.Trace5.Log("VMware Tools is not available.");
                    return false;
            }

            // NICのGuest情報を取得し、正常に取得できなかった場合はチェック失敗とする。
            GuestNicInfo[] info = target.RefreshNicInfo();
            // With no NIC devices, absent guest info is tolerated and yields an empty list, so
            // only an empty address request can then succeed.
            if (nicDevices.Count > 0)
            {
                if (info == null || info.Length <= 0)
                {
                    VMwareLogger.Trace5.Log("Guest NIC info is not available.");
                    return false;
                }
            }

            // 取得したGuest情報より、全ての有効なIPアドレスをリストに格納する。
            currentAddrs.Clear();
            foreach (GuestNicInfo nic in info ?? new GuestNicInfo[0])
            {
                if (nic != null && nic.ipAddress != null)
                {
                    currentAddrs.AddRange(nic.ipAddress);
                }
            }

            // 取得したGuest情報に、指定したIPアドレスが存在するかの判定を行う。
            // 指定したアドレスの中で、１つでも存在しないものがあった場合はチェック失敗とする。
            foreach (string addr in targetAddrs)
            {
                if (!currentAddrs.Contains(addr))
                {
                    VMwareLogger.Trace5.Log("The specified IP address [" + addr + "] is not set.");
                    return false;
                }

                VMwareLogger.Trace5.Log("The specified IP address [" + addr + "] is set.");
            }

            // 正常にチェックを終了した場合にはtrueを返す。
            VMwareLogger.Trace5.Log("All IP addresses are set.");
            return true;
        }
        #endregion メソッド
    }
}
