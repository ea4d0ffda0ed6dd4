/*
 * Virtual machine import and export support. It chooses a VirtualMachineFormat for an import from
 * the target group, VM server, directory contents, host, type string and pool ID, or for an export
 * from a VM. It then filters directory contents by that format and builds a MachineProfile from a
 * v20140410 web model, network profile requests and an OVF file.
 */
using ModelFile = ZenvoNor.Model.DirectoryContents;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses;
using ModelNetworkDevice = ZenvoNor.Model.NetworkDevice;
using ModelDeviceVlan = ZenvoNor.Model.DeviceVlan;
using ModelVlanSettings = ZenvoNor.Model.VlanSettings;
using ModelMachineProfile = ZenvoNor.Model.MachineProfile;
using ModelCustomProfile = ZenvoNor.Model.CustomProfile;
using ModelServerGroup    = ZenvoNor.Model.ServerGroup;
using ModelPool = ZenvoNor.Model.ResourcePoolCompound;
using ModelMachine = ZenvoNor.Model.Machine;
using ModelMachineAbstract = ZenvoNor.Model.MachineAbstract;
using ModelNetworkSetting = ZenvoNor.Model.NetworkSetting;
using ModelVlanDefinition = ZenvoNor.Model.VlanDefinition;
using ModelIpAddressDefinition = ZenvoNor.Model.IpAddressDefinition;
using ZenvoNor.Model.Extensions;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Models.Responses.Files.v20130406;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Base.v20131013;

namespace ZenvoNor.WebConnector.Logics
{
	public interface IImportExportLogic : ILogic
	{
		VirtualMachineFormat GetVirtualMachineImportFormat(
			ModelServerGroup g,
			ModelMachine vms , ModelFile files , string host , string type , System.Guid poolId );

		/// <summary>
		/// Export needs only the VM, host and type string, with no group, files or pool.
		/// </summary>
		VirtualMachineFormat GetVirtualMachineExportFormat(
			ModelMachine vm , string host , string type);

		/// <summary>
		/// Returns the contents kept for the format and reports the names left out through
		/// ignoredFiles.
		/// </summary>
		ModelFile FilterDirectoryContents( ModelFile files , VirtualMachineFormat format , out string[] ignoredFiles );

		/// <param name="machineProfile">一時的に作られた、MachineProfile。</param>
		ModelMachineProfile CreateMachineProfileFromWebModelAndOvfFile(
            ModelServerGroup group ,
			Models.Base.v20140410.MachineProfile machineProfile , NetworkProfileRequests networkProfiles , string fileId , ModelFile files , VirtualMachineFormat format );
	}
}
