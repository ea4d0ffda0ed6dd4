using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using SystemProvisioning;
using ZenvoNor.AS.BaseClass;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.InstanceCache;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// Receives the resource events that the providers send and holds them, in the order they
    /// came, until the event consumer takes them for analysis. The consumer (a thread started with
    /// the first event) accepts each event into the event history, analyses it against the
    /// policies and starts the job the analysis makes; an analysis that has to wait for more
    /// events is taken up again when its step has passed. The management server starts the
    /// consumer (Start) when it has loaded the core.
    /// </summary>
    internal static class ResourceEventListener
    {
        private static readonly ConcurrentQueue<ResourceEvent> events = new ConcurrentQueue<ResourceEvent>();
        private static readonly List<KeyValuePair<DateTime, ResourceEventAnalyzer>> waiting = new List<KeyValuePair<DateTime, ResourceEventAnalyzer>>();
        private static readonly DebugLog log = new DebugLog(null, ProcID.PROC_ID_EventManager, "ResourceEventListener%d.log", null);
        private static readonly object consumerLock = new object();
        private static Thread consumer;
        private static int sleepingCount;
        private static long eventCount;

        internal static void Notify(ResourceEvent item)
        {
            events.Enqueue(item);
        }

        /// <summary>Starts the event consumer (once).</summary>
        internal static void Start()
        {
            lock (consumerLock)
            {
                if (consumer == null)
                {
                    consumer = new Thread(Consume);
                    consumer.IsBackground = true;
                    consumer.Start();
                }
            }
        }

        /// <summary>
        /// The next event received and not yet taken, or null.
        /// </summary>
        internal static ResourceEvent Take()
        {
            ResourceEvent item;
            return events.TryDequeue(out item) ? item : null;
        }

        /// <summary>The analyses waiting for their compound events.</summary>
        internal static int SleepingCount
        {
            get { return sleepingCount; }
        }

        internal static void EventConsumerSleepCountup()
        {
            Interlocked.Increment(ref sleepingCount);
        }

        internal static void EventConsumerSleepCountdown()
        {
            Interlocked.Decrement(ref sleepingCount);
        }

        internal static void Logger(DLevel level, string message)
        {
            log.PutDebugLog("ResourceEventListener", level, true, message);
        }

        internal static void LoggerOfException(DLevel level, Exception exception)
        {
            log.PutDebugLog("ResourceEventListener", level, true, exception.ToString());
        }

        private static void Consume()
        {
            while (true)
            {
                try
                {
                    if (!ProcessNext())
                    {
                        Thread.Sleep(200);
                    }
                }
                catch (ThreadAbortException)
                {
                    // The server stops the consumer by aborting it (at its exit too); the abort goes on and ends the thread.
                    Logger(DLevel.INFO, "event consumer stopped");
                }
                catch (Exception e)
                {
                    LoggerOfException(DLevel.ERROR, e);
                }
            }
        }

        /// <summary>
        /// Analyses one waiting analysis whose step has passed, else the next event received; starts
        /// the job the analysis makes. False when there was nothing to analyse.
        /// </summary>
        internal static bool ProcessNext()
        {
            ResourceEventAnalyzer analyzer = null;
            lock (waiting)
            {
                int index = waiting.FindIndex(w => w.Key <= DateTime.UtcNow);
                if (index >= 0)
                {
                    analyzer = waiting[index].Value;
                    waiting.RemoveAt(index);
                }
            }
            if (analyzer == null)
            {
                ResourceEvent item = Take();
                if (item == null)
                {
                    return false;
                }
                analyzer = new ResourceEventAnalyzer(item, Accept(item));
            }
            try
            {
                analyzer.DoAnalysis();
            }
            catch (ResourceEventAnalyzer.PoliclyAnalyzeWaitingException e)
            {
                lock (waiting)
                {
                    waiting.Add(new KeyValuePair<DateTime, ResourceEventAnalyzer>(DateTime.UtcNow.AddSeconds(e.SleepTime), analyzer));
                }
                return true;
            }
            Job job = analyzer.MakeJob();
            if (job == null)
            {
                return true;
            }
            if (!analyzer.UseLock)
            {
                job.DoJob(false);
                return true;
            }
            // A job whose actions need the target to themselves holds it while it runs.
            Guid target = ((ResourceEvent)job.Events[0]).Target.Guid;
            ASLockManager.GetInstance().Lock(job, target);
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    job.DoJob(true);
                }
                finally
                {
                    ASLockManager.GetInstance().Unlock(job, target);
                }
            });
            return true;
        }

        /// <summary>
        /// Gives the event its number and writes it to the event history and the event cache.
        /// </summary>
        private static EventHistory Accept(ResourceEvent item)
        {
            if (string.IsNullOrEmpty(item.EventNumber))
            {
                item.EventNumber = string.Format("RE{0:yyyyMMddHHmmss}-{1}", DateTime.UtcNow, Interlocked.Increment(ref eventCount));
            }
            EventHistory history = new EventHistory();
            history.EventNumber = item.EventNumber;
            history.AcceptDate = DateTime.UtcNow;
            history.ProviderId = item.ProviderId;
            history.EventCategory = (int)item.Category;
            if (item.Detail != null)
            {
                history.DetailId = item.Detail.Id;
                history.Message = item.Detail.Messages;
                history.OccurredDate = item.Detail.Time;
                history.Severity = (int)item.Detail.Severity;
            }
            if (item.Target != null)
            {
                history.TargetId = item.Target.Guid;
                history.Uuid = item.Target.Uuid;
                history.TargetInformation = item.Target.LogMessage;
            }
            try
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<ConfigurationManagement.Dao.EventHistory>().Create(history);
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                LoggerOfException(DLevel.ERROR, e);
            }
            EventCache.Add(item.Target == null ? Guid.Empty : item.Target.Uuid, history);
            return history;
        }
    }
}
