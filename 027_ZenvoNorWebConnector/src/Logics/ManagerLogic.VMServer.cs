/*
 * Finds the VM server machine that a manager is installed on, matching the manager's host name
 * without regard to case, and throws a host-not-found error when no manager qualifies.
 */
using System;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;

namespace ZenvoNor.WebConnector.Logics
{
	public partial class ManagerLogic
	{
		/// <summary>
		/// [IManagerLogic] The VM server that a manager of that host name is installed on.
		/// </summary>
		public Machine GetVMServerByManagerName(string name)
		{
			using (var session = Cmdb.Default.GetTransaction())
			{
				// Managers with an empty installed-machine identifier are skipped. The first
				// manager whose machine reads non-null and is a VM server wins, so with duplicate
				// host names the enumeration order decides.
				var vms = session.GetDao<ConfigurationManagement.Dao.Manager>().Enumerate()
					.Where(m => string.Equals(m.HostName, name, StringComparison.OrdinalIgnoreCase) && m.InstalledMachineId != Guid.Empty)
					.Select(m => session.GetDao<ConfigurationManagement.Dao.Machine>().Read(m.InstalledMachineId))
					.FirstOrDefault(m => m != null && m.IsVMServer());
				if (vms == null)
				{
					throw new HttpHostNotFoundException(name);
				}
				return vms;
			}
		}
	}
}
