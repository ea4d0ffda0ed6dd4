using System;
using System.Collections.Generic;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    internal partial class RunScenario
    {
        /// <summary>
        /// The scenario's file (its path on this server) as deployed into the guest: to the
        /// permission's folder, with its file and folder permissions and owner, as a script when it
        /// is to be run.
        /// </summary>
        private static TransferFile CreateTransferFile(string guestFamily, Scenario scenario, DeployFilePermission permission, bool asScript)
        {
            OperatingSystemType type = guestFamily == "windowsGuest" ? OperatingSystemType.WindowsServer : OperatingSystemType.Linux;
            return TransferFile.Create(type, scenario.Path, permission.DeployPath, System.IO.Path.GetFileName(scenario.Path),
                permission.FilePermission, permission.DirectoryPermission, permission.UserName, asScript);
        }

        /// <summary>
        /// While files are transferred, the VM must stay powered on.
        /// </summary>
        private void CheckVirtualMachineState(VirtualMachine vm)
        {
            vm.RefreshPowerState();
            if (vm.PowerState != VirtualMachinePowerState.poweredOn)
            {
                throw new InvalidStateException(string.Format(Resource.PowerStatusNotOn, this.Machine.Name));
            }
        }
    }

    /// <summary>
    /// The values a scenario's script is given in its environment: the machine, its group and
    /// definition, and the scenario.
    /// </summary>
    internal static partial class DataAccessUtility
    {
        internal static Dictionary<string, string> GetPvmVariables(Machine machine, CustomProfile customProfile, ServerGroup serverGroup, ServerDefinition serverDefinition, Scenario scenario)
        {
            var table = new Dictionary<string, string>();
            table["PVM_MACHINE_NAME"] = machine.Name;
            table["PVM_MACHINE_UUID"] = machine.Uuid.ToString();
            if (serverGroup != null)
            {
                table["PVM_GROUP_NAME"] = serverGroup.Name;
            }
            if (serverDefinition != null)
            {
                table["PVM_HOST_NAME"] = serverDefinition.HostName;
            }
            if (scenario != null)
            {
                table["PVM_SCENARIO_NAME"] = scenario.Name;
            }
            return table;
        }
    }
}
