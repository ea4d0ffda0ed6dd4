/*
 * Serves as a wait condition that polls a virtual machine until it reports no unset MAC address.
 * Each Check call adds one to the caller's progress and returns the VM's IsFilledMacAddress
 * result, so true ends the wait and false requests another poll.
 */
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// <see cref="VMwareOperation.WaitCondition()"/>で使用される<see cref="IWatcherHelper"/>。
    /// <see cref="VirtualMachine"/>が所有する、未設定のMACアドレスが存在しないことを確認する。
    /// </summary>
    public class MacAddressConfigurationWatcher : IWatcherHelper
    {
        #region フィールド
        VirtualMachine target = null;
        #endregion フィールド

        #region メソッド
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="vm">確認対象のVMwareの仮想マシン。</param>
        public MacAddressConfigurationWatcher(VirtualMachine vm)
        {
            this.target = vm;
        }

        /// <summary>
        /// 実際にチェックを行うメソッド。
        /// </summary>
        /// <param name="op">監視元となるVMwareオペレーションのインスタンス。</param>
        /// <returns>処理が正常終了した場合はtrue、処理を継続する場合はfalse</returns>
        /// <exception cref="VMwareException">Vimから例外がスローされた場合の例外。</exception>
        public bool Check(VMwareOperation op)
        {
            // Progress advances on every poll, whether or not the addresses are filled yet.
            op.IncrementProgress(1);
            // 正常にチェックを終了した場合にはtrueを返す。
            return target.IsFilledMacAddress();
        }
        #endregion メソッド
    }
}
