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
    /// picks the loaded provider responsible for the manager named on the command line (read from
    /// the configuration DB that 010 sets up) and has it remove that manager.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            OptionLicenses licences = OptionLicenses.Unknown;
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
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                manager = transaction.GetDao<Dao.Manager>().Enumerate().FirstOrDefault(m => m.IpAddress != null && m.IpAddress.Equals(IPAddress.Parse(args[0])));
            }
            if (manager == null)
            {
                Console.WriteLine("no manager at {0}", args[0]);
                return 1;
            }
            ProviderBase responsible = providers.FirstOrDefault(p => p.IsResponsible(manager));
            IRemoveManager remove = responsible == null ? null : (responsible as IRemoveManagerFactory)?.RemoveManager(manager);
            if (remove == null)
            {
                Console.WriteLine("no loaded provider removes the {0} manager at {1}", manager.Type, args[0]);
                return 1;
            }
            remove.Invoke();
            Console.WriteLine("{0}: manager {1} removed{2}", responsible.Name, args[0], remove.Exception == null ? "" : " failed: " + remove.Exception.Message);
            return remove.Exception == null ? 0 : 1;
        }
    }
}
