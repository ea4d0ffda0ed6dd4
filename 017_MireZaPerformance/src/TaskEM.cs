/*
 * Defines client-notification tasks and the factories that create them. Each notice class installs
 * itself as its own Executer, so running the task calls its Execute. Execute hands the notice and
 * its stored IDs to ServiceRegistry.Service.NotifyClient. Notify forwards the IDs held by the
 * object, together with the sending server's name, to the matching ReceiveNotice method. Each
 * factory's Make returns a one-element array holding a newly built task.
 */
using MireZa.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace MireZa.Performance
{
    public class TIServerGroupRemoveClientNotice : TIClientNotice, TaskExecuter, NotifyClient
    {
        public int ID;
        /// <summary>
        /// Setting Executer to this makes the object both the task being run and the code that runs
        /// it.
        /// </summary>
        public TIServerGroupRemoveClientNotice(int id) { Executer = this; ID = id; }
        public void Execute(TaskInformation ti)
        {
            ServiceRegistry.Service.NotifyClient(this, ID);
        }
        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            // Uses the ID captured at construction; the args passed in are not read.
            receiveNotice.NotifyServerGroupRemove(fromserver, ID);
        }
    }
    public class TIServerGroupChangeClientNotice : TIClientNotice, TaskExecuter, NotifyClient
    {
        public int ID;
        public TIServerGroupChangeClientNotice(int id) { Executer = this; ID = id; }
        public void Execute(TaskInformation ti)
        {
            ServiceRegistry.Service.NotifyClient(this, ID);
        }
        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            receiveNotice.NotifyServerGroupChange(fromserver, ID);
        }
    }
    public class TIGroupPerformanceInformationStatusClientNotice : TaskInformation, TaskExecuter, NotifyClient
    {
        public int ID;
        /// <summary>
        /// Unlike the other notices here, this class derives directly from TaskInformation and sets
        /// its own Type in the constructor.
        /// </summary>
        public TIGroupPerformanceInformationStatusClientNotice(int id) { Executer = this; Type = TaskType.ODER; ID = id; }
        public void Execute(TaskInformation ti)
        {
            // The refresh runs first, so NotifyClient is called only after RefreshAllStatus
            // returns.
            ServiceRegistry.Resources.RefreshAllStatus();
            ServiceRegistry.Service.NotifyClient(this, ID);
        }
        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            // Clients receive this as a server-group change carrying the same ID.
            receiveNotice.NotifyServerGroupChange(fromserver, ID);
        }
    }
    public class TIServerMoveClientNotice : TIClientNotice, TaskExecuter, NotifyClient
    {
        public int ID1, ID2;
        public TIServerMoveClientNotice(int id1, int id2) { Executer = this; ID1 = id1; ID2 = id2;  }
        public void Execute(TaskInformation ti)
        {
            // Both IDs are passed in the same order the constructor received them.
            ServiceRegistry.Service.NotifyClient(this, ID1, ID2);
        }
        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            receiveNotice.NotifyServerMove(fromserver, ID1, ID2);
        }
    }
    public class TIRemovedServersChangeClientNotice : TIClientNotice, TaskExecuter, NotifyClient
    {
        public int ID;
        public TIRemovedServersChangeClientNotice(int id) { Executer = this; ID = id;  }
        public void Execute(TaskInformation ti)
        {
            // An empty argument array is passed here instead of ID, while Notify still reports the
            // stored ID.
            ServiceRegistry.Service.NotifyClient(this, new object[0]);
        }
        public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
        {
            receiveNotice.NotifyRemovedServersChange(fromserver, ID);
        }
    }
    public class TFReflectPvmResources : TaskFactory
    {
        /// <summary>
        /// Kept so that every task built by Make receives the same flag.
        /// </summary>
        private bool Auto;
        public TFReflectPvmResources(bool auto)
        {
            Auto = auto;
        }
        public override TaskInformation[] Make()
        {
            return new TaskInformation[] { new TIReflectPvmGroup(Auto) };
        }
    }
    public class TFGetPvmInformation : TaskFactory
    {
        private string Uri;
        public TFGetPvmInformation(string uri)
        {
            Uri = uri;
        }
        public override TaskInformation[] Make()
        {
            return new TaskInformation[] { new TIGetPvmInformation(Uri) };
        }
    }
    public class TFDeleteOldRemovedServer : TaskFactory
    {
        public TFDeleteOldRemovedServer()
        {
        }
        public override TaskInformation[] Make()
        {
            // The notice is always built with ID 0, so clients are told about the change with that
            // value.
            return new TaskInformation[] { new TIRemovedServersChangeClientNotice(0) };
        }
    }
    public class TFChangeRoot : TaskFactory
    {
        public TFChangeRoot()
        {
        }
        public override TaskInformation[] Make()
        {
            // Each call builds a fresh notice, since the factory holds no state.
            return new TaskInformation[] { new TIRootChangeClientNotice() };
        }
    }
}
