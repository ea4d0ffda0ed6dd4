// Part of the management-server stand-in: the environment settings (TBL_GeneralParameter), the
// reset of machines' statuses, and single registered devices and parts.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The management server's settings, by key.</summary>
        public Dictionary<string, string> EnumerateEnvironmentSettings()
        {
            return Read(t => t.GetDao<Dao.GeneralParameter>().Enumerate().GroupBy(p => p.ParameterKey).ToDictionary(p => p.Key, p => p.First().Value));
        }

        /// <summary>Stores each setting under its key.</summary>
        public void UpdateEnvironmentSettings(Dictionary<string, string> settings)
        {
            Change(t =>
            {
                Dao.GeneralParameter dao = t.GetDao<Dao.GeneralParameter>();
                foreach (KeyValuePair<string, string> setting in settings ?? new Dictionary<string, string>())
                {
                    GeneralParameter parameter = dao.Read(setting.Key);
                    if (parameter == null)
                    {
                        dao.Create(new GeneralParameter { ParameterKey = setting.Key, Value = setting.Value });
                    }
                    else
                    {
                        parameter.Value = setting.Value;
                        dao.Update(parameter);
                    }
                }
            });
        }

        /// <summary>Clears the machines' execution status; no job is started (null).</summary>
        public string ResetExecuteStatus(Guid[] machineIdentifierList)
        {
            SetMachines(machineIdentifierList, m => m.ExecuteStatus = ExecuteStatus.None);
            return null;
        }

        /// <summary>Sets the machines' hardware status back to ready; no job is started (null).</summary>
        public string ResetHardwareStatus(Guid[] machineIdentifierList)
        {
            SetMachines(machineIdentifierList, m => m.HardwareStatus = HardwareStatus.Ready);
            return null;
        }

        private static void SetMachines(Guid[] ids, Action<Machine> set)
        {
            Change(t =>
            {
                foreach (Guid id in ids ?? new Guid[0])
                {
                    Machine machine = ReadMachine(t, id);
                    set(machine);
                    t.GetDao<Dao.Machine>().Update(machine);
                }
            });
        }

        public DiskArray QueryDiskArray(Guid diskArrayIdentifier)
        {
            DiskArray array = Read(t => t.GetDao<Dao.DiskArray>().Read(diskArrayIdentifier));
            if (array == null)
            {
                throw NotFound("Disk array", diskArrayIdentifier);
            }
            return array;
        }

        public NetworkDeviceCollection QueryNetworkDevice(Guid[] networkDeviceIdentifierList)
        {
            NetworkDeviceCollection devices = new NetworkDeviceCollection();
            devices.AddRange(Read(t => t.GetDao<Dao.NetworkDevice>().Enumerate(networkDeviceIdentifierList ?? new Guid[0]).ToList()));
            return devices;
        }

        public PartsCollection EnumeratePartsByMachineIdAndType(Guid machineIdentifier, PartsType partsType)
        {
            return Read(t =>
            {
                PartsCollection parts = new PartsCollection();
                parts.AddRange(t.GetDao<Dao.Parts>().Enumerate(ReadMachine(t, machineIdentifier), partsType));
                return parts;
            });
        }

        /// <summary>The category, group or model at the path of the group view.</summary>
        public ServerGroup GetCategoryOrModelByPath(string fullPath)
        {
            return QueryGroupByPath(ZenvoNor.DataAccess.ViewType.GroupView, fullPath);
        }
    }
}
