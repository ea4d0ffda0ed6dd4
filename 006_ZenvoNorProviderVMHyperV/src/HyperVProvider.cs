/*
 * Entry point of the Hyper-V provider module, loaded as HyperVProvider and requiring the VM
 * manager option license. It claims managers of type VMManager and implements a set of factory
 * interfaces. Each factory method constructs the matching operation object from the given manager,
 * machine, account or datacenter. Protocol listing and protocol checks are forwarded to base-class
 * overloads, with the manager type fixed to VMManager.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Core;
using ZenvoNor.Provider;
using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    [Module("HyperVProvider", RequiredLicenses = OptionLicenses.VMManager)]
    public class HyperVProvider : HyperVProviderBase, ICollectGroupFactory
                                                    , IAddVMServerFactory, IMoveVMServerFactory, IRemoveVMServerFactory
                                                    , ICreateDatacenterFactory, IDeleteDatacenterFactory, IModifyDatacenterFactory
                                                    , IGetProtocolsFactory, ICheckProtocolFactory, IOperationFactory
    {
        /// <summary>
        /// Logs the executing assembly's version at Information level each time the provider is
        /// constructed.
        /// </summary>
        public HyperVProvider()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Logger Info = new Logger(DLevel.Information);
            Info.Log("Assembly Version: {0}", asm.GetName().Version);
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from builds that lack the
        /// DEBUG symbol. It logs the last write time of the assembly file.
        /// </summary>
        [Conditional("DEBUG")]
        private void CreatedDate(Logger Info, Assembly asm)
        {
            FileInfo dll = new FileInfo(asm.Location);
            Info.Log(dll.LastWriteTime.ToString());
        }

        /// <summary>
        /// Only managers whose Type is VMManager are handled here; VMHostManager and VMWebManager
        /// return false.
        /// </summary>
        public override bool IsResponsible(PublicModel::Manager manager)
        {
            return manager.Type == ManagerType.VMManager;
        }

        #region ICollectGroupFactory Members

        public ICollectGroup CollectGroup(PublicModel::Manager manager, PublicModel::PhysicalGroup physicalGroup)
        {
            return new CollectGroup(manager, physicalGroup);
        }
        #endregion
        #region IAddVMServerFactory Members

        /// <summary>
        /// Arguments pass through unchanged. AddVMServer stores vmServerMachine, but replaces it
        /// with the converted model after a successful add.
        /// </summary>
        public IAddVMServer AddVMServer(
            PublicModel::Manager manager, PublicModel::Manager vmServerManager,
            PublicModel::Machine vmServerMachine, PublicModel::PhysicalGroup datacenter)
        {
            return new AddVMServer(manager, vmServerManager, vmServerMachine, datacenter);
        }
        #endregion

        #region IMoveVMServerFactory Members

        public IMoveVMServer MoveVMServer(
            PublicModel::Manager manager,
            PublicModel::Manager vmServerManager,
            PublicModel::Machine vmServerMachine,
            PublicModel::PhysicalGroup datacenter)
        {
            return new MoveVMServer(manager, vmServerManager, vmServerMachine, datacenter);
        }
        #endregion

        #region IRemoveVMServerFactory Members

        public IRemoveVMServer RemoveVMServer(PublicModel::Manager manager, PublicModel::Manager vmServerManager, PublicModel::Machine vmServerMachine)
        {
            return new RemoveVMServer(manager, vmServerManager, vmServerMachine);
        }
        #endregion

        #region ICreateDatacenterFactory Members

        public ICreateDatacenter CreateDatacenter(PublicModel::Manager manager, PublicModel::PhysicalGroup datacenter)
        {
            return new CreateDatacenter(manager, datacenter);
        }
        #endregion

        #region IDeleteDatacenterFactory Members

        public IDeleteDatacenter DeleteDatacenter(PublicModel::Manager manager, PublicModel::PhysicalGroup datacenter)
        {
            return new DeleteDatacenter(manager, datacenter);
        }
        #endregion

        #region IModifyDatacenterFactory Members

        public IModifyDatacenter ModifyDatacenter(PublicModel::Manager manager, PublicModel::PhysicalGroup datacenter)
        {
            return new ModifyDatacenter(manager, datacenter);
        }
        #endregion

        #region IGetProtocolsFactory Members

        /// <summary>
        /// Passes connectType to the base overload together with the fixed ManagerType.VMManager.
        /// </summary>
        public IGetProtocols GetProtocols(PublicModel::Machine machine, ConnectType connectType)
        {
            return GetProtocols(machine, connectType, ManagerType.VMManager);
        }
        #endregion

        #region ICheckProtocolFactory Members

        public ICheckProtocol CheckProtocol(
            PublicModel::Manager manager, PublicModel::Machine machine,
            PublicModel::MachineAccount account, PublicModel::Protocol protocol)
        {
            // Manager, machine, account and protocol are passed through unchanged, with
            // ManagerType.VMManager added.
            return CheckProtocol(manager, machine, account, protocol, ManagerType.VMManager);
        }
        #endregion
    }
}
