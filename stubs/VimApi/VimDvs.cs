// Stand-in for the vSphere Web Services SDK client (VimApi): the distributed switches' ports as the
// VMware provider (024) configures them: a VM's adapter on a distributed switch port, a port
// group's configuration, and a switch's ports reconfigured (ReconfigureDVPort_Task: each port's
// setting kept by the switch, "*portSettings", by port key; a port the switch does not have is
// refused).
namespace VimApi
{
	using System.Collections.Generic;

	public class DistributedVirtualSwitchPortConnection
	{
		public string switchUuid;
		public string portgroupKey;
		public string portKey;
		public int connectionCookie;
	}

	public class VirtualEthernetCardDistributedVirtualPortBackingInfo : VirtualDeviceBackingInfo
	{
		public DistributedVirtualSwitchPortConnection port;
	}

	public class DVPortgroupConfigInfo
	{
		public string key;
		public string name;
		public ManagedObjectReference distributedVirtualSwitch;
	}

	public class BoolPolicy
	{
		public bool value;
	}

	public class LongPolicy
	{
		public long value;
	}

	public class DVSTrafficShapingPolicy
	{
		public BoolPolicy enabled;
		public LongPolicy averageBandwidth;
		public LongPolicy peakBandwidth;
		public LongPolicy burstSize;
	}

	public class DVPortSetting
	{
	}

	public class VMwareDVSPortSetting : DVPortSetting
	{
		public DVSTrafficShapingPolicy inShapingPolicy;
		public DVSTrafficShapingPolicy outShapingPolicy;
	}

	public class DVPortConfigSpec
	{
		public string operation;
		public string key;
		public DVPortSetting setting;
	}

	public partial class VimService
	{
		public ManagedObjectReference ReconfigureDVPort_Task(ManagedObjectReference dvs, DVPortConfigSpec[] port)
		{
			return RunTask("DistributedVirtualSwitch.reconfigureDVPort", dvs, o =>
			{
				object value;
				var settings = o.Properties.TryGetValue("*portSettings", out value) ? (Dictionary<string, DVPortSetting>)value : new Dictionary<string, DVPortSetting>();
				object keys;
				var known = o.Properties.TryGetValue("*ports", out keys) ? new HashSet<string>((string[])keys) : new HashSet<string>();
				foreach (DVPortConfigSpec spec in port)
				{
					if (!known.Contains(spec.key))
						throw new VimMethodFault(new NotFound(), "The port " + spec.key + " was not found on the switch.");
					settings[spec.key] = spec.setting;
				}
				o.Properties["*portSettings"] = settings;
			});
		}
	}
}
