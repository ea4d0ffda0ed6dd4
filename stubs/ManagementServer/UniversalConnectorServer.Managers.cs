// Part of the management-server stand-in: the registered managers (TBL_Manager). The stand-in keeps
// their registration only; it connects to none of them.
using System;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        public ManagerCollection EnumerateManager()
        {
            ManagerCollection managers = new ManagerCollection();
            managers.AddRange(Read(t => t.GetDao<Dao.Manager>().Enumerate().ToList()));
            return managers;
        }

        public ManagerCollection EnumerateManagerByType(ManagerType managerType)
        {
            ManagerCollection managers = new ManagerCollection();
            managers.AddRange(Read(t => t.GetDao<Dao.Manager>().Enumerate(managerType).ToList()));
            return managers;
        }

        public Manager QueryManager(Guid managerIdentifier)
        {
            Manager manager = Read(t => t.GetDao<Dao.Manager>().Read(managerIdentifier));
            if (manager == null)
            {
                throw NotFound("Manager", managerIdentifier);
            }
            return manager;
        }

        /// <summary>
        /// Registers the manager (under the identifier given, else a new one); answers its identifier. A manager of the same type and
        /// address is there already. The identifier of a registered manager (the console's edit) registers its values anew.
        /// </summary>
        public string CreateManager(Manager manager, Guid managerIdentifier)
        {
            Change(t =>
            {
                Dao.Manager dao = t.GetDao<Dao.Manager>();
                if (dao.Enumerate(manager.Type).Any(m => m.Identifier != managerIdentifier && string.Equals(m.HostName, manager.HostName, StringComparison.OrdinalIgnoreCase) && Equals(m.IpAddress, manager.IpAddress)))
                {
                    string message = "The manager is registered already: " + (manager.HostName ?? Convert.ToString(manager.IpAddress));
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                manager.Identifier = managerIdentifier;
                if (managerIdentifier != Guid.Empty && dao.Read(managerIdentifier) != null)
                {
                    dao.Update(manager);
                    return;
                }
                dao.Create(manager);
            });
            return manager.Identifier.ToString();
        }

        public string DeleteManager(Guid managerIdentifier)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.Manager>().Delete(managerIdentifier) == 0)
                {
                    throw NotFound("Manager", managerIdentifier);
                }
            });
            return managerIdentifier.ToString();
        }

        /// <summary>The managers whose connection failed (disconnected, in error, refused, not responding or invalid).</summary>
        public Manager[] EnumerateFailureManager()
        {
            ConnectionStatus[] failed = { ConnectionStatus.Disconnected, ConnectionStatus.Error, ConnectionStatus.Invalid, ConnectionStatus.NotAuthenticate, ConnectionStatus.NotResponding };
            return EnumerateManager().Where(m => failed.Contains(m.ConnectionStatus)).ToArray();
        }
    }
}
