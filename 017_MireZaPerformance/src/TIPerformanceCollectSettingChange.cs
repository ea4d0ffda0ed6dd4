/*
 * Signals clients that the performance collect settings changed. The factory first resets access
 * errors on the servers of any deleted targets. It then returns a notice task that passes itself
 * to ServiceRegistry.Service.NotifyClient, and whose Notify forwards the sending server's name to
 * the receiver.
 */
using System;
using System.Collections.Generic;

namespace MireZa.Performance
{
    public class TIPerformanceCollectSettingChange : TIClientNotice, TaskExecuter, NotifyClient
    {

        public TIPerformanceCollectSettingChange()
        {
            // The notice is its own executer, so running the task calls Execute on this same
            // object.
            this.Executer = this;
            this.Type = TaskType.TYPE_CLIENT_NOTICE;
        }

        public void Execute(TaskInformation ti)
        {
            ServiceRegistry.Service.NotifyClient(this);
        }

        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            receiveNotice.NotifyPerformanceCollectSettingChange(fromserver);
        }
    }

    public class TFPerformanceCollectSettingChange : TaskFactory
    {
        private List<PerformanceCollectTarget> delList;
        private bool stopClientNotice;

        public TFPerformanceCollectSettingChange(List<PerformanceCollectTarget> delTargets,bool stopNotice) :
            base()
        {
            delList = delTargets;
            stopClientNotice = stopNotice;
        }

        /// <summary>
        /// The collect-setting notice always comes first, followed by a resources-changed notice
        /// unless stopClientNotice is set. A null delete list skips the access-error reset.
        /// </summary>
        public override TaskInformation[] Make()
        {

            if (delList != null)
            {
                foreach (PerformanceCollectTarget target in delList)
                {
                    foreach (SvServerNode node in ServiceRegistry.CollectSettingManager.GetServerNodesByTarget(target))
                    {
                        ServiceRegistry.CollectSettingManager.ResetAccessError(node);
                    }
                }
            }
            List<TaskInformation> list = new List<TaskInformation>();
            list.Add(new TIPerformanceCollectSettingChange());
            {
                if (!stopClientNotice)
                {
                    list.Add(new TIResourcesChangedClientNotice());
                }
            }

            TaskInformation[] t = new TaskInformation[list.Count];
            list.CopyTo(t);
            return t;
        }
    }
}
