using System;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Logics
{
	/// <summary>
	/// The deployment managers (DPM servers) of the management server, by name or by the group a
	/// machine runs in.
	/// </summary>
	public partial class ManagerLogic
	{
		public Manager GetDpmManager(string name)
		{
			var manager = Client.EnumerateManagerByType(ManagerType.DpmServer).FirstOrDefault(m =>
				string.Equals(m.HostName, name, StringComparison.OrdinalIgnoreCase)
				|| (m.IpAddress != null && m.IpAddress.ToString() == name));
			if (manager == null)
			{
				throw new HttpDpmManagerNotFoundException(name);
			}
			return manager;
		}

		/// <summary>
		/// The deployment manager that the machine's running group names.
		/// </summary>
		public Manager GetDpmManager(Machine machine)
		{
			var group = DataAccess.ServerGroup.GetRunning(machine);
			if (group == null || group.DpmManagerIpAddress == null)
			{
				throw new HttpDpmManagerNotFoundException(machine);
			}
			return GetDpmManager(group.DpmManagerIpAddress.ToString());
		}
	}
}
