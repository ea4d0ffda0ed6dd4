using System;

using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    /// <summary>
    /// VM情報取得とインスタンス情報上書きのオペレーション
    /// 非同期処理で実行されます。
    /// </summary>
    public class ModifyVM : ModifyVMBase
    {
        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャオブジェクト</param>
        /// <param name="machine">変更対象のインスタンスモデル</param>
        public ModifyVM(Manager manager, Machine machine, MachineProfile machineProfile)
            : base(manager, machine, machineProfile, VMwareOperation.GetTimeout("Modify", 320))
        {
        }
        #endregion

        /// <summary>
        /// Only checks the network profiles here: a request for a new NIC on a powered-off VM is
        /// refused.
        /// </summary>
        protected override void ChangeMachineProfile()
        {
            // Without a machine profile there is nothing to check.
            if (this.MachineProfile == null)
                return;

            foreach (NetworkProfile network in this.MachineProfile.NetworkProfiles)
            {
                // For example, one NEW network profile fails on a powered-off VM but passes this
                // check while the VM is powered on.
                if (this.targetVM.PowerState == VirtualMachinePowerState.poweredOff
                    && Object.Equals(network.Request, ProfileRequest.NEW))
                {
                    throw new OperationException(Resource.NotSupportedColdAddNic);
                }
            }
        }
    }
}
