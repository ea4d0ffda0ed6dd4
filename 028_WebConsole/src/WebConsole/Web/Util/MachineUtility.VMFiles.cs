using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The VM files a VM server takes in and gives out.</summary>
    public static partial class MachineUtility
    {
        /// <summary>
        /// A combo box of the file kinds (FileExtensionType names) the VM server imports and
        /// exports: OVF and OVA for VMware, VHD for Hyper-V, none for other servers; the first is
        /// selected.
        /// </summary>
        public static SSCMenu GetVMTypeListCombox(Guid vmServerId, string id)
        {
            IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            MachineDetail vmServer = machineManager.GetMachineDetailByMachineId(vmServerId);
            MachineType type = vmServer == null || vmServer.Machine == null ? MachineType.None : vmServer.Machine.Type;
            List<FileExtensionType> kinds = new List<FileExtensionType>();
            if ((type & MachineType.VMware) != 0)
            {
                kinds.Add(FileExtensionType.Ovf);
                kinds.Add(FileExtensionType.Ova);
            }
            if ((type & MachineType.HyperV) != 0)
            {
                kinds.Add(FileExtensionType.Vhd);
            }
            SSCMenu combo = new SSCMenu();
            combo.id = id;
            foreach (FileExtensionType kind in kinds)
            {
                SSCMenuItem item = new SSCMenuItem();
                item.id = id + "_" + kind;
                item.name = kind.ToString();
                item.action = kind.ToString();
                item.enable = true;
                combo.Add(item);
            }
            if (kinds.Count > 0)
            {
                combo.SetSelectedItem(kinds[0].ToString());
            }
            return combo;
        }
    }
}
