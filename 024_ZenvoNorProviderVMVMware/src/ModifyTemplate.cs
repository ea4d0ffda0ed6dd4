/*
 * Renames a VMware template and writes the new names back to its configuration record. The record
 * is reloaded from the database by identifier, and the caller's scenario supplies only that
 * identifier plus the new Name and ManagedName. The template is marked as a virtual machine so it
 * can be renamed, and a finally block marks it as a template again even if the rename fails. The
 * reloaded record becomes the Template result only after the database update.
 */
using ZenvoNor.Provider.VM.VMware;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// テンプレートを変更するクラスです。
    /// </summary>
    public class ModifyTemplate : EntityOperation, IModifyTemplate
    {
        private const int TIMEOUT = 320;
        /// <summary>
        /// customized holds the requested values; applied stays null until the update has been
        /// written, so Template reads null after any failure.
        /// </summary>
        private Scenario customized;
        private Scenario applied;

        /// <summary>
        /// 対象のテンプレートを取得します。
        /// </summary>
        /// <value>IModifyTemplate.Templateに実装しているクラスを返します。</value>
        public Scenario Template
        {
            get { return this.applied; }
        }


        /// <summary>
        /// テンプレート修正操作のインスタンスを作成します。
        /// </summary>
        /// <param name="manager">対象テンプレートを管理するVirtual Centerを指定します。</param>
        /// <param name="template">修正対象のテンプレートを指定します。</param>
        public ModifyTemplate(Manager manager, Scenario template)
            : base(manager, VMwareOperation.GetTimeout("Modify", TIMEOUT))
        {
            this.customized = template;
            this.applied = null;
        }


        /// <summary>
        /// テンプレート修正の処理を行います。
        /// </summary>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called");
            Connection conn = this.GetConnection(this.Manager);

            // 5%：接続完了
            this.ProgressPercentage = 5;

            // テンプレートをDBから再取得
            Scenario template = DbUtil.FindById<Scenario, global::ZenvoNor.ConfigurationManagement.Dao.Scenario>(this.customized.Identifier);
            // Stops here if no record exists for the identifier, before anything on the server is
            // changed.
            VMwareOperation.Trace.AssertNotNull(template, "Template");

            VirtualMachine vm = this.FindTemplate(conn, template);
            if (vm.RefreshTemplate() == false)
            {
                string message = string.Format(Resource.TemplatConvertedError, template.ManagedName);
                throw new OperationException(message);
            }
            // Rename is run on the virtual machine form of the object; the finally block below
            // restores the template mark whether or not the rename succeeds.
            vm.MarkAsVirtualMachine();

            this.ProgressLimit = 80;
            // Renameタスク実行中にMarkAsTemplateを実行すると、ManagedObjectNotFoundの例外が発生する為、
            // タスク完了後にテンプレートマークを行う
            try
            {
                Task task = vm.Rename(this.customized.ManagedName);
                this.WaitFor(task);
            }
            finally
            {
                vm.MarkAsTemplate();
            }

            // 90%：構成情報取得完了
            this.ProgressPercentage = 90;

            // DBにテンプレートを反映
            template.Name = this.customized.Name;
            // Only these two fields are copied from the request; every other field keeps the value
            // just read from the database.
            template.ManagedName = this.customized.ManagedName;
            CmdbUtility.UpdateTemplate(template, this.NotifyMessage);
            // Assigned last, so Template stays null if the rename or the database update throws.
            this.applied = template;


            // 100%：反映完了
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok");
        }
    }
}
