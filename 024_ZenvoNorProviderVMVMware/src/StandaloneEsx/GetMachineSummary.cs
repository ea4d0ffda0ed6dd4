/*
 * Groups the requested machines by their VM server manager, so the base class can gather summaries
 * one standalone ESX host at a time.
 */
using System.Collections.Generic;

using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
  public class GetMachineSummary : GetMachineSummaryBase
  {
    public GetMachineSummary(Manager manager, ICollection<Machine> machines, MachineSummaryScope scope)
      : base(manager, machines, scope)
    {
    }





    protected override void CreateMachineList()
    {
      foreach (var machine in Machines)
      {
        var vmManager = DbUtil.GetVmsManager(machine);
        // A machine with no VM server manager is skipped with a trace entry.
        if (vmManager == null)
        {
          VMwareOperation.Trace.Log("Invalid type : " + machine.Name);
          continue;
        }

        // The first machine seen for a manager registers it and creates empty lists in both
        // per-manager tables, which AddMachineList then appends to.
        if (!TargetManagerList.ContainsKey(vmManager.Identifier))
        {
          TargetManagerList.Add(vmManager.Identifier, vmManager);
          TargetVirtualMachineList[vmManager.Identifier] = new List<Machine>();
          TargetEsxMachineList[vmManager.Identifier] = new List<Machine>();
        }

        AddMachineList(vmManager, machine);
      }
    }

  }
}
