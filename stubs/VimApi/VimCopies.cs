// Stand-in for the vSphere Web Services SDK client (VimApi): as a web service does, the property
// collector answers copies of a VM's devices (and of a configuration's), so that what the caller
// changes on them changes the inventory only through a method it calls (a reconfiguration, a
// copy of a disk).
namespace VimApi
{
	using System.Linq;
	using System.Reflection;

	public partial class VimService
	{
		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private static T Shallow<T>(T value) where T : class
		{
			return value == null ? null : (T)memberwiseClone.Invoke(value, null);
		}

		/// <summary>The property's value as answered: devices (also a configuration's) copied with their backings.</summary>
		private static object Answer(object value)
		{
			VirtualDevice[] devices = value as VirtualDevice[];
			if (devices != null)
				return devices.Select(d =>
				{
					VirtualDevice copy = Shallow(d);
					copy.backing = Shallow(d.backing);
					return copy;
				}).ToArray();
			VirtualMachineConfigInfo config = value as VirtualMachineConfigInfo;
			if (config != null && config.hardware != null)
			{
				config = Shallow(config);
				config.hardware = Shallow(config.hardware);
				config.hardware.device = (VirtualDevice[])Answer(config.hardware.device ?? new VirtualDevice[0]);
			}
			return config ?? value;
		}
	}
}
