/*
 * Reads the power status of a VM. CheckVM limits the operation to virtual machines; the VM is then
 * looked up and its power status stored for the PowerStatus property.
 */
using System.Management;
using ZenvoNor.Provider.VM.HyperV;
using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	public class GetPowerStatus : HyperVPowerOperation, IGetPowerStatus
	{
		private ZenvoNor.PowerStatus powerStatus;
		public ZenvoNor.PowerStatus PowerStatus
		{
			get { return powerStatus; }
		}

		public GetPowerStatus(PublicModel::Manager manager, PublicModel::Machine machine)
			: base(manager, machine)
		{ }

		protected override void WorkerImpl()
		{
			CheckVM();
			HyperVVM vm = SearchVM(true);
			powerStatus = vm.GetPowerStatus();
			Debug.Log("Power: {0}({1}) is {2}", Machine.Name, vm.Scope.Hostname, powerStatus);
		}
	}
}
