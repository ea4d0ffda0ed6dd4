/*
 * Deletes a VMware template and then removes its configuration record. The worker connects to the
 * manager and takes VMwareMutex.Template. Under that lock it finds the template, confirms it is
 * still a template and checks that no task is running on it. It then destroys the template, waits
 * for the destroy task and deletes the record. The lock spans everything from lookup to record
 * deletion, so other code holding the same lock cannot interleave with these steps.
 */
using System;
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// テンプレートを削除するクラスです。
    /// </summary>
    public class DeleteTemplate : EntityOperation, IDeleteTemplate
    {
        /// <summary>
        /// Default handed to VMwareOperation.GetTimeout under the key "Delete"; the base class
        /// receives whatever that call returns.
        /// </summary>
        private const int TIMEOUT = 380;
        private Scenario template;

        /// <summary>
        /// 対象のテンプレートを取得します。
        /// </summary>
        /// <value>IDeleteTemplate.Templateに実装しているクラスを返します。</value>
        public Scenario Template
        {
            get { return this.template; }
        }

        /// <summary>
        /// テンプレート削除操作のインスタンスを作成します。
        /// </summary>
        /// <param name="manager">対象テンプレートを管理するVirtual Centerを指定します。</param>
        /// <param name="template">削除対象のテンプレートを指定します。</param>
        public DeleteTemplate(Manager manager, Scenario template)
            : base(manager, VMwareOperation.GetTimeout("Delete", TIMEOUT))
        {
            this.template = template;
        }

        /// <summary>
        /// テンプレート削除の処理を行います。
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called : " + this.Template.ManagedName);
            Connection conn = this.GetConnection(this.Manager);

            // 5%：接続完了
            this.ProgressPercentage = 5;

            // Taken before waiting on the lock and passed to ExtendTimeout once the lock is held,
            // so the time spent blocked is measured from here.
            DateTime baseTime = DateTime.Now;

            VirtualMachine vm;
            string message;
            Task task;
            lock (VMwareMutex.Template)
            {
                // タイムアウト延長
                this.ExtendTimeout(baseTime);

                vm = this.FindTemplate(conn, this.template);
                // A false result stops the operation with an OperationException before any task is
                // started, so an object that is no longer a template is never destroyed.
                if (vm.RefreshTemplate() == false)
                {
                    message = string.Format(Resource.TemplatConvertedError, this.Template.ManagedName);
                    throw new OperationException(message);
                }

                // 10%：削除対象テンプレート特定
                this.ProgressPercentage = 10;

                this.CheckNoActiveTask(vm);

                // 15%：実行時処理状態チェック完了
                this.ProgressPercentage = 15;

                // 90%：削除処理完了
                this.ProgressLimit = 90;
                task = vm.Destroy();
                // The record is deleted only after this wait returns, so a failed destroy leaves
                // the configuration record in place.
                this.WaitFor(task);

                // システム構成情報物理削除
                CmdbUtility.DeleteTemplate(this.template, this.NotifyMessage);
            }


            // 100%：削除完了
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok : " + this.Template.ManagedName);
        }
    }
}
