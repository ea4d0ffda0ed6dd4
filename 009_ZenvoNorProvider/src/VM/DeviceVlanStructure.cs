using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A VLAN (port group) of a virtual switch.</summary>
	public class DeviceVlanStructure : StructureBase<DeviceVlan>
	{
		public DeviceVlanStructure(DeviceVlan model)
			: base(model)
		{
		}
	}
}
