/*
 * Rebuilds a virtual machine by filling in ReconstructBase's hooks. It adds a
 * customization-parameter check to validation, a version check on both the operating and VM-server
 * connections, and target and replica lookups that both use the operating connection. It also adds
 * guest OS customization after the base post-processing. Customization runs only when the
 * template's ExtendedParameters contain "VMwareCustomize". It then waits for preboot, runs
 * Customize with a spec from CustomizationSpecBuilder, fails if the task ends with
 * CustomizationPending, and refreshes the VM.
 */
using System;
using ZenvoNor.Model;

using Connection = ZenvoNor.Provider.VM.VMware.Connection;
using ZenvoNor.Provider.VM.VMware.Configure;
using ZenvoNor.Provider.Ovf;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VM再構築用
    /// </summary>
    public class ReconstructVM : ReconstructBase
    {
        /// <summary>
        /// カスタム仕様作成機
        /// </summary>
        private CustomizationSpecBuilder csMaker;

        /// <summary>
        /// 再構築に使用するインスタンスを作る
        /// </summary>
        /// <param name="manager">VirtualCenter</param>
        /// <param name="vmServerManager">ESXVirtualCenter</param>
        /// <param name="vm">通電対象</param>
        /// <param name="replicaVM">クローン済み対象</param>
        /// <param name="machineProfile">通電対象 に適用するマシン構成情報仕様</param>
        /// <param name="customProfile">通電対象 に適用するカスタマイズ仕様</param>
        /// <param name="template">テンプレート</param>
        public ReconstructVM(
            Manager manager, Manager vmServerManager, 
            Machine vm, Machine replicaVM,
            MachineProfile machineProfile,
            CustomProfile customProfile, 
            Scenario template) : 
            base(manager, vmServerManager, 
            vm, replicaVM,
            machineProfile, customProfile, 
            template){

            // Built once from CustomProfile; Validate checks its parameters and PostProcess
            // produces the customization spec from it.
            this.csMaker = new CustomizationSpecBuilder(this.CustomProfile, "changeSIDforReconstruct");
        }

        /// <summary>
        /// パラメータに対し、妥当性の検査。エラーだったら発動する
        /// 
        /// 自身の特有の仕様を満たすかどうかチェックする。
        /// 継承によって、特定のクラスが固有のチェックをできるようにした。
        /// instance methodを定義し、Template Method Pattern代行
        /// </summary>
        /// <exception cref="System.NotSupportedException">VMwareのバージョンがサポート対象外かどうか</exception>
        protected override void Validate()
        {
            // Base checks run first, then the customization parameters, so either failure stops
            // the rebuild.
            base.Validate();

            this.csMaker.ValidateParameters();
        }

        /// <summary>
        /// 自身の特有の接続情報を求める
        /// 
        /// 継承orデリゲートによって、特定のクラスがconnectionを変えられるようにした。
        /// instance methodを定義し、エンティティクラス固有である情報を求める作りにした。
        /// instance methodを定義し、Template Method Pattern代行
        /// </summary>
        /// <exception cref="System.NotSupportedException">VMwareのバージョンがサポート対象外かどうか</exception>
        protected override void GetConnection()
        {
            // 操作元
            this.procConn = this.GetConnection(this.Manager);
            // A server for which ValidateManagerVersion40Under is true is rejected with
            // NotSupportedException carrying its reported version string.
            if (procConn.ValidateManagerVersion40Under(procConn.ServiceContent.about))
            {
                throw new NotSupportedException(string.Format(Resource.NotSuportVersion, procConn.ServiceContent.about.version));
            }

            // VMサーバ
            this.destroyConn = this.TryGetConnection(this.vmServerManager, null, DEFAULT_USER, DEFAULT_PASSWD);
            // The VM server connection goes through the same version check as the operating
            // connection.
            if (destroyConn.ValidateManagerVersion40Under(destroyConn.ServiceContent.about))
            {
                throw new NotSupportedException(string.Format(Resource.NotSuportVersion, destroyConn.ServiceContent.about.version));
            }
        }

        /// <summary>
        /// 自身の特有のレプリカのVirtualMachineを求める
        /// 
        /// 継承orデリゲートによって、特定のクラスがconnectionを変えられるようにした。
        /// instance methodを定義し、エンティティクラス固有である情報を求める作りにした。
        /// instance methodを定義し、Template Method Pattern代行
        /// </summary>
        /// <returns>VirtualMachine</returns>
        protected override VirtualMachine FindReplicaVirtualMachine()
        {
            // The replica is looked up through procConn, the operating connection, not through the
            // VM server connection.
            return this.FindVirtualMachine(procConn, this.ReplicaVM);
        }

        /// <summary>
        /// 自身の特有の通電対象のあるVirtualMachineを求める
        /// 
        /// 継承orデリゲートによって、特定のクラスがconnectionを変えられるようにした。
        /// instance methodを定義し、エンティティクラス固有である情報を求める作りにした。
        /// instance methodを定義し、Template Method Pattern代行
        /// </summary>
        /// <returns>VirtualMachine</returns>
        protected override VirtualMachine FindTargetVirtualMachine()
        {
            return this.FindVirtualMachine(this.procConn, this.VM);
        }


        /// <summary>
        /// OSカスタマイズ
        /// </summary>
        protected override void PostProcess()
        {
            base.PostProcess();

            // Null ExtendedParameters or a missing "VMwareCustomize" key ends PostProcess once the
            // base work is done, with no customization.
            if (this.Template.ExtendedParameters == null || !this.Template.ExtendedParameters.ContainsKey("VMwareCustomize"))
            {
                return;
            }

            // start preboot if "Prepare for customize" property is specified.
            this.WaitForPreBootBeforeSysprep(this.Target.Vm, this.MachineProfile, this.CustomProfile);

            string message = string.Format(Resource.SysprepStartMessage, this.VM.Name);
            this.NotifyMessage(message);

            VMwareOperation.Trace.Log(message);
            // The indexes NetworkProfileModel reports as invalid are passed to the spec builder
            // along with the VM.
            task = this.WaitForTask(this.Target.Vm.Customize(this.csMaker.Output(this.Target.Vm, NetworkProfileModel.GetInvalidNicIndexes())));

            this.CheckIsCustomizeGuestOs(task);

            // VMの再取得
            this.Target.Vm.RefreshAll();
        }

        /// <summary>
        /// カスタマイズタスクの結果を確認する
        /// </summary>
        /// <param name="task">カスタマイズタスク</param>
        private void CheckIsCustomizeGuestOs(Task task)
        {
            // カスタマイズが保留中のまま終わった場合はエラーとする。
            if (task.State != TaskInfoState.success
                && task.Fault != null
                && task.Fault.fault is CustomizationPending)
            {
                // Only a failed task whose fault is CustomizationPending gets this message naming
                // the VM.
                string message = string.Format(Resource.CustomizationPending, this.VM.Name);
                VMwareOperation.Trace.Log(message);
                throw new OperationException(message);
            }
            // Tasks that did not fail with CustomizationPending, successful ones included, are
            // judged by CheckTaskResult.
            this.CheckTaskResult(task);
        }
    }
}
