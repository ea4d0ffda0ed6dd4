// Stand-in for the vSphere Web Services SDK client (VimApi): a VM's guest customization, as the
// VMware provider (024) asks for it. Only a powered-off VM is customized (InvalidPowerState
// otherwise). The guest takes the identity the spec gives: its host name ("guest.hostName"), the
// domain or workgroup it joins ("guest.domain"), and with changeSID a new security identifier
// ("guest.sid"); each of its NICs that the spec maps is set as the mapping says (a fixed address, or
// one from DHCP, which here keeps the address the NIC has), in "guest.net" and "guest.ipAddress".
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class CustomizationSpec
	{
		public CustomizationOptions options;
		public CustomizationIdentitySettings identity;
		public CustomizationGlobalIPSettings globalIPSettings;
		public CustomizationAdapterMapping[] nicSettingMap;
	}

	public class CustomizationOptions
	{
	}

	public class CustomizationWinOptions : CustomizationOptions
	{
		public bool changeSID;
		public bool deleteAccounts;
	}

	public class CustomizationLinuxOptions : CustomizationOptions
	{
	}

	public class CustomizationIdentitySettings
	{
	}

	public class CustomizationSysprep : CustomizationIdentitySettings
	{
		public CustomizationGuiUnattended guiUnattended;
		public CustomizationUserData userData;
		public CustomizationIdentification identification;
	}

	public class CustomizationLinuxPrep : CustomizationIdentitySettings
	{
		public CustomizationName hostName;
		public string domain;
	}

	public class CustomizationGuiUnattended
	{
		public CustomizationPassword password;
		public int timeZone;
		public bool autoLogon;
		public int autoLogonCount;
	}

	public class CustomizationPassword
	{
		public string value;
		public bool plainText;
	}

	public class CustomizationUserData
	{
		public string fullName;
		public string orgName;
		public CustomizationName computerName;
		public string productId;
	}

	public class CustomizationName
	{
	}

	public class CustomizationFixedName : CustomizationName
	{
		public string name;
	}

	public class CustomizationIdentification
	{
		public string joinWorkgroup;
		public string joinDomain;
		public string domainAdmin;
		public CustomizationPassword domainAdminPassword;
	}

	public class CustomizationGlobalIPSettings
	{
		public string[] dnsSuffixList;
		public string[] dnsServerList;
	}

	public class CustomizationAdapterMapping
	{
		public string macAddress;
		public CustomizationIPSettings adapter;
	}

	public class CustomizationIPSettings
	{
		public CustomizationIpGenerator ip;
		public string subnetMask;
		public string[] gateway;
		public string[] dnsServerList;
		public string[] primaryWINS;
	}

	public class CustomizationIpGenerator
	{
	}

	public class CustomizationDhcpIpGenerator : CustomizationIpGenerator
	{
	}

	public class CustomizationFixedIp : CustomizationIpGenerator
	{
		public string ipAddress;
	}

	public class CustomizationFault : MethodFault
	{
	}

	public class CustomizationPending : CustomizationFault
	{
	}

	public partial class VimService
	{
		public ManagedObjectReference CustomizeVM_Task(ManagedObjectReference vm, CustomizationSpec spec)
		{
			// The guest properties change as soon as this task runs, while vSphere applies a
			// customization only when the guest next boots.
			return RunTask("VirtualMachine.customize", vm, o =>
			{
				object value;
				VirtualMachinePowerState state = o.Properties.TryGetValue("runtime.powerState", out value) ? (VirtualMachinePowerState)value : VirtualMachinePowerState.poweredOff;
				if (state != VirtualMachinePowerState.poweredOff)
					throw new VimMethodFault(new InvalidPowerState { existingState = state, requestedState = VirtualMachinePowerState.poweredOff, requestedStateSpecified = true }, "The attempted operation cannot be performed in the current state (" + state + ").");
				var sysprep = spec.identity as CustomizationSysprep;
				var linux = spec.identity as CustomizationLinuxPrep;
				CustomizationName name = sysprep != null && sysprep.userData != null ? sysprep.userData.computerName : linux != null ? linux.hostName : null;
				if (!(name is CustomizationFixedName) || string.IsNullOrEmpty(((CustomizationFixedName)name).name))
					throw new VimMethodFault(new CustomizationFault(), "The customization names no computer name.");
				// Only the computer name, domain or workgroup and SID are applied here. The
				// password, time zone, auto logon, user data, product ID, domain credentials and
				// deleteAccounts, which a real customization sets in the guest, have no effect.
				o.Properties["guest.hostName"] = ((CustomizationFixedName)name).name;
				if (sysprep != null && sysprep.identification != null)
					o.Properties["guest.domain"] = sysprep.identification.joinDomain ?? sysprep.identification.joinWorkgroup;
				else if (linux != null)
					o.Properties["guest.domain"] = linux.domain;
				var options = spec.options as CustomizationWinOptions;
				if (options != null && options.changeSID)
				{
					byte[] id = Guid.NewGuid().ToByteArray();
					o.Properties["guest.sid"] = string.Format("S-1-5-21-{0}-{1}-{2}", BitConverter.ToUInt32(id, 0), BitConverter.ToUInt32(id, 4), BitConverter.ToUInt32(id, 8));
				}
				VirtualEthernetCard[] cards = ((o.Properties.TryGetValue("config.hardware.device", out value) ? value as VirtualDevice[] : null) ?? new VirtualDevice[0])
					.OfType<VirtualEthernetCard>().OrderBy(c => c.key).ToArray();
				List<GuestNicInfo> nics = (o.Properties.TryGetValue("guest.net", out value) ? value as GuestNicInfo[] : null)?.ToList() ?? new List<GuestNicInfo>();
				foreach (CustomizationAdapterMapping map in spec.nicSettingMap ?? new CustomizationAdapterMapping[0])
				{
					VirtualEthernetCard card = map.macAddress == null ? null : cards.FirstOrDefault(c => c.macAddress == map.macAddress);
					if (card == null)
						throw new VimMethodFault(new CustomizationFault(), "No network adapter has the MAC address " + map.macAddress + ".");
					GuestNicInfo nic = nics.FirstOrDefault(n => n.macAddress == card.macAddress);
					if (nic == null)
						nics.Add(nic = new GuestNicInfo { macAddress = card.macAddress, deviceConfigId = card.key, connected = true, ipAddress = new string[0] });
					// Only a fixed IP address is taken from a mapping here. The subnet mask,
					// gateways, DNS and WINS servers, and the spec's global DNS settings are
					// ignored, whereas vSphere configures them in the guest.
					var fixedIp = map.adapter == null ? null : map.adapter.ip as CustomizationFixedIp;
					if (fixedIp != null)
						nic.ipAddress = new[] { fixedIp.ipAddress };
				}
				o.Properties["guest.net"] = nics.ToArray();
				string first = nics.Where(n => n.ipAddress != null).SelectMany(n => n.ipAddress).FirstOrDefault();
				if (first != null)
					o.Properties["guest.ipAddress"] = first;
			});
		}
	}
}

namespace VimApi
{
	public partial class VirtualDiskFlatVer2BackingInfo
	{
		/// <summary>The disk a delta disk is a child of.</summary>
		public VirtualDeviceFileBackingInfo parent;
	}
}
