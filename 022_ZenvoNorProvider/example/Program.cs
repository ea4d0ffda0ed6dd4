using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ProviderExample
{
    /// <summary>
    /// The management server's part for the provider modules (the storage providers, 022, and the
    /// DPM provider, 004), and no more: it finds the provider classes by their ModuleAttribute, loads
    /// those its licence covers (this host holds none, as the management server stand-in answers),
    /// picks the loaded provider responsible for the manager named on the command line by its address
    /// or, for a manager without one (the iSM manager), its type (read from the configuration DB that
    /// 010 sets up) and has it run the job named after it: remove the manager (the default), collect
    /// its arrays, or bind a disk volume of the given pool and size (MB) on its first array.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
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
            var providers = new List<ProviderBase>();
            foreach (Type type in new[] { typeof(ZenvoNor.Provider.Storage.ModifyDiskArray), typeof(ZenvoNor.Provider.WinlinuxDpmProvider.WinlinuxDpmProvider) }.SelectMany(t => t.Assembly.GetTypes()))
            {
                var module = (ModuleAttribute)Attribute.GetCustomAttribute(type, typeof(ModuleAttribute));
                if (module == null || !typeof(ProviderBase).IsAssignableFrom(type))
                {
                    continue;
                }
                if ((licences & module.RequiredLicenses) != module.RequiredLicenses)
                {
                    Console.WriteLine("module {0}: not loaded, it needs the licence {1}", module.Name, module.RequiredLicenses);
                    continue;
                }
                var provider = (ProviderBase)Activator.CreateInstance(type);
                Console.WriteLine("module {0} {1}: loaded {2}", provider.Name, provider.Version, provider.Load());
                providers.Add(provider);
            }
            if (args.Length == 0)
            {
                return 0;
            }

            Manager manager;
            DiskArray diskArray;
            IPAddress address;
            ManagerType managerType = ManagerType.Unknown;
            bool byAddress = (args[0].Contains(".") || args[0].Contains(":")) && IPAddress.TryParse(args[0], out address);
            if (!byAddress && !Enum.TryParse(args[0], true, out managerType))
            {
                Console.WriteLine("usage: ProviderExample [manager-address|manager-type [remove | collect | bind pool-id size-MB [name]]]");
                return 1;
            }
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                manager = transaction.GetDao<Dao.Manager>().Enumerate().FirstOrDefault(m => byAddress ? m.IpAddress != null && m.IpAddress.Equals(IPAddress.Parse(args[0])) : m.Type == managerType);
                diskArray = manager == null ? null : transaction.GetDao<Dao.DiskArray>().Enumerate(manager).FirstOrDefault();
            }
            if (manager == null)
            {
                Console.WriteLine("no manager at {0}", args[0]);
                return 1;
            }
            string job = args.Length > 1 ? args[1] : "remove";
            ProviderBase responsible = providers.FirstOrDefault(p => p.IsResponsible(manager));
            IOperation operation = null;
            if (job == "remove")
            {
                operation = (responsible as IRemoveManagerFactory)?.RemoveManager(manager);
            }
            else if (job == "collect")
            {
                operation = (responsible as ICollectManagerFactory)?.CollectManager(manager);
            }
            else if (job == "bind" && args.Length > 3 && diskArray != null)
            {
                var profile = new StorageProfile { TargetGuid = diskArray.Identifier, PoolId = args[2], Size = int.Parse(args[3]), Number = -1, Name = args.Length > 4 ? args[4] : null };
                operation = (responsible as IBindDiskVolumeFactory)?.BindDiskVolume(manager, profile);
            }
            if (operation == null)
            {
                Console.WriteLine("no loaded provider runs {0} for the {1} manager {2}", job, manager.Type, args[0]);
                return 1;
            }
            operation.Invoke();
            Console.WriteLine("{0}: {1} on manager {2} {3}", responsible.Name, job, args[0], operation.Exception == null ? "done" : "failed: " + operation.Exception.Message);
            return operation.Exception == null ? 0 : 1;
        }
    }
}
