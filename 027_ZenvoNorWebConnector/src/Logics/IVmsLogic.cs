/*
 * Declares VM server operations: finding a VM server by host system name or by a virtual machine
 * it runs, reading host system details and lists in three API versions, listing a VM server's
 * virtual machines, and checking a migration between two VM servers.
 */
using System.Collections.Generic;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Models.Requests.Hosts;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.WebConnector.Models.Responses.HostSystems;
using ZenvoNor.Plugins.PlugInModels;
using v20121020 = ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020;
using v20131013 = ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013;
using v20140410 = ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410;
using mod = ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Base.Resources;

using ConfigManagement = ZenvoNor.ConfigurationManagement;
using ZenvoNor.VmsManagementWrapper;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IVmsLogic : ILogic
    {
        mod.Machine GetVMServer(string hostSystem);

        /// <summary>
        /// The VM server that runs the virtual machine.
        /// </summary>
        mod.Machine GetVMServer(mod.Machine vm);

        /// <summary>
        /// The VM server that runs the virtual machine, with its server definition.
        /// </summary>
        HostModels GetVMServerModels(mod.Machine vm);
        
        /// <summary>
        /// Variants 2 and 3 return the v20131013 and v20140410 types; EnumerateHostSystemList
        /// follows the same numbering.
        /// </summary>
        v20121020.HostSystemDetail GetHostSystem(string hostSystem);

        v20131013.HostSystemDetail GetHostSystem2( string hostSystem );

        v20140410.HostSystemDetail GetHostSystem3( string hostSystem );

        v20121020.HostSystems EnumerateHostSystemList();
 
        v20131013.HostSystems EnumerateHostSystemList2();

        v20140410.HostSystems EnumerateHostSystemList3();

        /// <summary>
        /// Simple host system entries are scoped to a resource pool and come only in the v20121020
        /// shape.
        /// </summary>
        v20121020.HostSystemSimples EnumerateHostSystemSimples(mod.ResourcePoolCompound pool);

        /// <summary>
        /// EnumerateVMDetail returns HostModels per VM, EnumerateVM the bare machines.
        /// </summary>
        IEnumerable<HostModels> EnumerateVMDetail(mod.Machine vms);

        IEnumerable<mod.Machine> EnumerateVM(mod.Machine vms);

        /// <summary>
        /// Returns nothing; takes the source VM server first and the destination second.
        /// </summary>
        void ValidateVMMigration(mod.Machine srcVms, mod.Machine destVms);
    }
}
