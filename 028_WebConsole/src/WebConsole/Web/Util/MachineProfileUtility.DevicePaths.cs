using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>The paths an optical drive of a machine may be set to.</summary>
    public static partial class MachineProfileUtility
    {
        /// <summary>
        /// The choice of the drive's path (its id "driver" and the drive's number): the paths
        /// GetDevicePathListItem offers, the drive's own path selected.
        /// </summary>
        public static SSCMenu CreateDevicePath(int driveNumber, string devicePath, Guid serverDefinitionId, Guid groupId, Guid profileId, Guid vmServerMachineId)
        {
            SSCMenu menu = new SSCMenu();
            menu.id = "driver" + driveNumber;
            menu.name = driveNumber.ToString();
            foreach (SSCMenuItem item in GetDevicePathListItem(serverDefinitionId, groupId, profileId, vmServerMachineId, devicePath, true))
            {
                menu.Add(item);
            }
            return menu;
        }

        /// <summary>
        /// The paths offered: none (an empty path) when withNone, the root ("[name] ") of each
        /// datastore of the VM server the machine runs on, and the path given when it is none of
        /// those, which is then the one selected.
        /// </summary>
        public static SSCMenuItem[] GetDevicePathListItem(Guid serverDefinitionId, Guid groupId, Guid profileId, Guid vmServerMachineId, string devicePath, bool withNone)
        {
            List<SSCMenuItem> items = new List<SSCMenuItem>();
            if (withNone)
            {
                items.Add(DevicePathItem(Resources.Messages.Text_None, string.Empty, string.IsNullOrEmpty(devicePath)));
            }
            if (vmServerMachineId != Guid.Empty)
            {
                IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                foreach (DatastoreDetail datastore in manager.EnumerateDatastoreDetailByVMServerMachineId(vmServerMachineId) ?? new DatastoreDetail[0])
                {
                    if (datastore.Datastore != null)
                    {
                        string root = "[" + datastore.Datastore.Name + "] ";
                        items.Add(DevicePathItem(root, root, root == devicePath));
                    }
                }
            }
            if (!string.IsNullOrEmpty(devicePath) && !items.Exists(item => item.selected))
            {
                items.Add(DevicePathItem(devicePath, devicePath, true));
            }
            return items.ToArray();
        }

        private static SSCMenuItem DevicePathItem(string name, string path, bool selected)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.name = name;
            item.action = path;
            item.selected = selected;
            return item;
        }
    }
}
