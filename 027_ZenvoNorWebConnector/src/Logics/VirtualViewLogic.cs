/*
 * Resolves virtual view paths to VM server machines and builds those paths back from machines. It
 * reads managers, physical groups and machines from the configuration store within one
 * Transaction. A path is resolved top down: the virtual manager by host name or IP address, then a
 * datacenter of that manager by name, then a VM server in that datacenter by name. Each missing
 * level throws its own not-found exception. Building goes bottom up, from a VM to its VM server,
 * to the server's datacenter and on to the virtual manager that holds it, and the result starts
 * with "virtual:".
 */
using System;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using mod = ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The virtual view: a virtual manager, its datacenters, their VM servers and the VMs on them, named by the path
    /// "virtual:manager/datacenter/VM server/VM".
    /// </summary>
    public class VirtualViewLogic : LogicBase, IVirtualViewLogic
    {
        private const string Schema = "virtual:";

        public HostModels GetVMServerDetailByVirtualViewPath(HostDesignator virtualViewPath)
        {
            // The path is resolved first, and the machine found is then passed to the IHostLogic
            // from LogicFactory, which supplies the detail.
            return LogicFactory.Get<IHostLogic>().GetHostDetail(GetVMServerByVirtualViewPath(virtualViewPath));
        }

        public mod.Machine GetVMServerByVirtualViewPath(HostDesignator virtualViewPath)
        {
            // The transaction lives only for this lookup and is disposed before the method
            // returns. To join a transaction that is already open, call the overload that takes a
            // Transaction.
            using (var session = Cmdb.Default.GetTransaction())
            {
                return GetVMServerByVirtualViewPath(session, virtualViewPath);
            }
        }

        public mod.Machine GetVMServerByVirtualViewPath(Transaction session, HostDesignator virtualViewPath)
        {
            // A manager's host name matches without regard to case, and its IP address matches by
            // exact string form. The first virtual manager that matches either way wins.
            var manager = session.GetDao<ConfigurationManagement.Dao.Manager>().Enumerate()
                .FirstOrDefault(e => IsVirtualManager(e) && (string.Equals(e.HostName, virtualViewPath.VirtualManagerName, StringComparison.OrdinalIgnoreCase)
                    || (e.IpAddress != null && e.IpAddress.ToString() == virtualViewPath.VirtualManagerName)));
            if (manager == null)
            {
                throw new HttpVirtualManagerNotFoundException(virtualViewPath.VirtualManagerName);
            }
            // Datacenter names match with case, and only among that manager's groups. The same
            // holds for VM server names within the datacenter, so a path tells apart two servers
            // named "esx1" that sit in different datacenters.
            var datacenter = session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Enumerate(manager)
                .FirstOrDefault(e => e.Type == PhysicalGroupType.Datacenter && e.Name == virtualViewPath.DatacenterName);
            if (datacenter == null)
            {
                throw new HttpDatacenterNotFoundException(virtualViewPath.DatacenterName);
            }
            var vms = session.GetDao<ConfigurationManagement.Dao.Machine>().Enumerate(datacenter)
                .FirstOrDefault(e => e.IsVMServer() && e.Name == virtualViewPath.VMServerName);
            if (vms == null)
            {
                throw new HttpVMServerNotFoundException(virtualViewPath.VMServerName);
            }
            return vms;
        }

        public mod.PhysicalGroup GetDatacenter(Transaction session, mod.Machine vms)
        {
            // Takes the first parent group of the Datacenter type. A machine with none throws
            // HttpDatacenterNotFoundException.
            var datacenter = session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().EnumerateParents(vms.Identifier)
                .FirstOrDefault(e => e.Type == PhysicalGroupType.Datacenter);
            if (datacenter == null)
            {
                throw new HttpDatacenterNotFoundException(vms);
            }
            return datacenter;
        }

        /// <summary>
        /// The path of a VM server, or of a VM with its VM server's; null for a machine the virtual view does not
        /// show.
        /// </summary>
        public string GetMachineVirtualViewPath(Transaction session, mod.Machine machine)
        {
            if (machine.IsVM())
            {
                // A VM's path is its VM server's path plus its own name. For example, VM "web01"
                // on a server at "virtual:vc1/DC1/esx1" gets "virtual:vc1/DC1/esx1/web01". A VM
                // without a VM server, or whose server has no path, gets null.
                var detail = Client.GetVMServerMachineByVMMachineId(machine.Identifier);
                var vmsPath = detail == null || detail.Machine == null ? null : GetMachineVirtualViewPath(session, detail.Machine.ToCmdbModel());
                return vmsPath == null ? null : vmsPath + "/" + machine.Name;
            }
            if (!machine.IsVMServer())
            {
                return null;
            }
            // Unlike GetDatacenter, a server without a parent datacenter yields null here instead
            // of throwing. A datacenter that no virtual manager holds still throws from
            // GetDatacenterVirtualViewPath.
            var datacenter = session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().EnumerateParents(machine.Identifier)
                .FirstOrDefault(e => e.Type == PhysicalGroupType.Datacenter);
            var path = datacenter == null ? null : GetDatacenterVirtualViewPath(session, datacenter);
            return path == null ? null : path + "/" + machine.Name;
        }

        public string GetDatacenterVirtualViewPath(Transaction session, mod.PhysicalGroup datacenter)
        {
            // Enumerates the groups of each virtual manager in turn until one of them holds the
            // datacenter's Identifier.
            var manager = session.GetDao<ConfigurationManagement.Dao.Manager>().Enumerate()
                .Where(IsVirtualManager)
                .FirstOrDefault(e => session.GetDao<ConfigurationManagement.Dao.PhysicalGroup>().Enumerate(e).Any(g => g.Identifier == datacenter.Identifier));
            if (manager == null)
            {
                throw new HttpVirtualManagerNotFoundException(datacenter);
            }
            return Schema + (manager.HostName ?? manager.IpAddress.SafeToString()) + "/" + datacenter.Name;
        }

        /// <summary>
        /// True only for the six types listed. Every other type, NetAppStorage among them, is
        /// ignored both when resolving paths and when building them.
        /// </summary>
        private static bool IsVirtualManager(mod.Manager manager)
        {
            switch (manager.Type)
            {
                case ManagerType.VirtualCenter:
                case ManagerType.StandaloneEsxManager:
                case ManagerType.HyperVManager:
                case ManagerType.HyperVCluster:
                case ManagerType.XenManager:
                case ManagerType.KvmManager:
                    return true;
            }
            return false;
        }
    }
}
