// Stand-in for the vSphere Web Services SDK client (VimApi): the data objects of a virtual
// machine's devices and guest NICs that the VMware provider (024) reads from the inventory's
// VM properties ("config.hardware.device", "guest.net", "guest.ipAddress").
namespace VimApi
{
	public partial class VirtualDevice
	{
		public int key;
		public Description deviceInfo;
		public VirtualDeviceBackingInfo backing;
	}

	public class VirtualDeviceBackingInfo
	{
	}

	public class Description
	{
		public string label;
		public string summary;
	}

	public class VirtualEthernetCard : VirtualDevice
	{
		public string macAddress;
	}

	public class GuestNicInfo
	{
		public string network;
		public string[] ipAddress;
		public string macAddress;
		public bool connected;
		public int deviceConfigId;
	}
}
