using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Core;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace CoreExample
{
    /// <summary>
    /// The management server's part for the core module, and no more: it finds the module classes
    /// of ZenvoNor.Core by their ModuleAttribute and loads those covered by the licences the management
    /// server answers (its stand-in holds none; a server not reached grants none), starts the core's event consumer and housekeeping threads,
    /// sends one resource event about the named machine (as the SNMP trap provider sends them), and
    /// waits until the consumer has analysed it against the machine's policies and run the job it
    /// made, with a runner that prints each action and its parameters in place of the server's
    /// action execution, and until one housekeeping pass has run; then it stops.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("CoreExample.exe <machine name> <event id>");
                return 2;
            }
            OptionLicenses licences = OptionLicenses.Unknown;
            // The licences the management server holds, as its module loader reads them (its stand-in holds none); one not reached grants none.
            var server = new UniversalConnectorServerClient();
            try
            {
                licences = server.GetLicenseSummary().Option;
                server.Close();
            }
            catch (Exception e)
            {
                // Mono's channel fails with a socket error, not a communication fault, when no server listens (and has none to abort).
                Console.WriteLine("management server not reached: {0}", e.Message);
            }
            Console.WriteLine("licences of the management server: {0}", licences);
            Assembly core = typeof(ActionOrder).Assembly;
            foreach (Type type in core.GetTypes())
            {
                var module = (ModuleAttribute)Attribute.GetCustomAttribute(type, typeof(ModuleAttribute));
                if (module == null || !typeof(IModule).IsAssignableFrom(type))
                {
                    continue;
                }
                if ((licences & module.RequiredLicenses) != module.RequiredLicenses)
                {
                    Console.WriteLine("module {0}: not loaded, it needs the licence {1}", module.Name, module.RequiredLicenses);
                    continue;
                }
                var instance = (IModule)type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null, null);
                Console.WriteLine("module {0} {1}: loaded {2}", instance.Name, instance.Version, instance.Load());
            }

            Machine machine;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                machine = transaction.GetDao<Dao.Machine>().Enumerate().FirstOrDefault(m => m.Name == args[0]);
            }
            if (machine == null)
            {
                Console.WriteLine("no machine {0} in the configuration database", args[0]);
                return 1;
            }

            Job ran = null;
            Job.ActionRunner = frame =>
            {
                Console.WriteLine("action {0} ({1}): {2}", frame.Order.Action, frame.Order.Description, frame.Order.Type);
                foreach (var parameter in frame.Parameters)
                {
                    var machines = parameter.Value is Machine ? new[] { (Machine)parameter.Value } : parameter.Value as IEnumerable<Machine>;
                    Console.WriteLine("  {0} = {1}", parameter.Key, machines == null ? parameter.Value : string.Join(", ", machines.Select(m => m.Name)));
                }
                ran = frame.Job;
            };

            // The server's threads of the core: the consumer that analyses received resource events
            // against the policies, and the configuration DB's housekeeping (this host is the
            // management server, so it also updates the standard policies).
            DateTime start = DateTime.UtcNow;
            core.GetType("ZenvoNor.Core.ResourceEventListener").GetMethod("Start", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            var housekeeping = new Thread(new MaintenanceCmdb(true).Invoke) { IsBackground = true };
            housekeeping.Start();

            new ResourceEvent
            {
                ProviderId = EventHistoryProviderIdType.SNMPEventLogService.ToString(),
                Category = EventCategory.TargetDown,
                Target = (ITargetIdentifier)Activator.CreateInstance(core.GetType("ZenvoNor.Core.SNMPTargetIdentifier"), args[1] + " on " + machine.Name, machine.Identifier, machine.Uuid),
                Detail = new ResourceEventDetail { Id = args[1], Severity = Severity.major, Messages = args[1], Time = DateTime.UtcNow }
            }.SendEvent();
            Console.WriteLine("event {0} sent about {1}", args[1], machine.Name);

            bool jobRun = WaitFor(() => ran != null && ran.Completed, 30);
            Console.WriteLine(jobRun ? "job completed{0}" : "no job: no policy of the machine has an action for the event", ran == null || ran.Exception == null ? "" : ", " + ran.Exception.Message);

            // One housekeeping pass: its diagnosis stands completed in the event history, and the
            // thread sleeps until the next pass; the server stops it by aborting it.
            int sleeping = 0;
            bool passed = WaitFor(() => Diagnosed(start) && (sleeping = (housekeeping.ThreadState & ThreadState.WaitSleepJoin) != 0 ? sleeping + 1 : 0) >= 2, 120);
            housekeeping.Abort();
            housekeeping.Join();
            Console.WriteLine(passed ? "housekeeping: one pass run" : "housekeeping: no pass completed");
            return jobRun && ran.Exception == null && passed ? 0 : 1;
        }

        private static bool WaitFor(Func<bool> done, int seconds)
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; Thread.Sleep(500))
            {
                if (done())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The housekeeping's diagnosis since start is completed.</summary>
        private static bool Diagnosed(DateTime start)
        {
            using (Transaction transaction = Cmdb.Maintenance.GetTransaction())
            {
                return transaction.GetDao<Dao.EventHistory>().EnumerateByAcceptDate(DateTime.UtcNow.AddMinutes(1), start, SortOrder.Ascending)
                    .Any(h => h.ProviderId == "Scheduler" && h.JobStatus == EventHistorySituation.Completed);
            }
        }
    }
}
