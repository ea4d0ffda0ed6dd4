using System;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Core;
using ZenvoNor.Model;

namespace CoreExample
{
    /// <summary>
    /// The management server's part for the core module, and no more: it finds the module classes
    /// of ZenvoNor.Core by their ModuleAttribute and loads those its licence covers (this host holds
    /// no licence, so it loads none), starts the core's event consumer and housekeeping threads, and
    /// runs one action of the catalogue as a job, with a runner that prints the action and its
    /// parameters in place of the server's action execution.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            OptionLicenses licences = OptionLicenses.Unknown;
            foreach (Type type in typeof(ActionOrder).Assembly.GetTypes())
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

            // The server's threads of the core: the consumer that analyses received resource events
            // against the policies, and the configuration DB's housekeeping (this host is the
            // management server, so it also updates the standard policies).
            typeof(ActionOrder).Assembly.GetType("ZenvoNor.Core.ResourceEventListener").GetMethod("Start", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            new System.Threading.Thread(new MaintenanceCmdb(true).Invoke) { IsBackground = true }.Start();

            Job.ActionRunner = frame =>
            {
                Console.WriteLine("action {0} ({1}): {2}", frame.Order.Action, frame.Order.Description, frame.Order.Type);
                foreach (var parameter in frame.Parameters)
                {
                    Console.WriteLine("  {0} = {1}", parameter.Key, parameter.Value);
                }
            };
            var machine = new Machine { Name = args.Length > 0 ? args[0] : "machine-1" };
            Job job = ActionOrder.RebootMachine(Guid.NewGuid(), new EventBase[0], true, new[] { machine }, null, false);
            Console.WriteLine("job completed: {0}{1}", job.Completed, job.Exception == null ? "" : ", " + job.Exception.Message);
            return job.Exception == null ? 0 : 1;
        }
    }
}
