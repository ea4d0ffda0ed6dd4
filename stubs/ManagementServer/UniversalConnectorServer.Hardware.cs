// Part of the management-server stand-in: the machines' parts (TBL_Parts, related to the machine in
// TBL_MachineRelation or through its parts groups, TBL_PartsGroupRelation), their logical and physical
// machines (TBL_LogicalMachineRelation), the states of their parts, their OS services and settings, the reset and setting of their
// statuses, and the command options of software images on a machine.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The parts groups that hold the machine.</summary>
        private static List<PartsGroup> PartsGroupsOf(Transaction t, Guid machineId)
        {
            return t.GetDao<Dao.PartsGroup>().Enumerate(Relations(t, "PartsGroup").Where(r => r.Value == machineId).Select(r => r.Key).ToList()).ToList();
        }

        /// <summary>The machine's parts: those related to it and those of its parts groups.</summary>
        private static List<Parts> PartsOf(Transaction t, Machine machine)
        {
            HashSet<Guid> groups = new HashSet<Guid>(PartsGroupsOf(t, machine.Identifier).Select(g => g.Identifier));
            List<Guid> ids = Relations(t, "PartsGroup").Where(r => groups.Contains(r.Key)).Select(r => r.Value).ToList();
            return t.GetDao<Dao.Parts>().Enumerate(machine).Concat(t.GetDao<Dao.Parts>().Enumerate(ids))
                .GroupBy(p => p.Identifier).Select(g => g.First()).ToList();
        }

        private const string PartsStatusPrefix = "HardwarePartsStatus.";

        /// <summary>
        /// The states of the machine's parts, as the providers record them (the machine's extended
        /// parameters "HardwarePartsStatus.&lt;part&gt;": pvminf has no table of them), by part.
        /// </summary>
        public HardwarePartsStatus[] EnumerateHardwarePartsStatus(Guid machineId)
        {
            return Read(t => ReadMachine(t, machineId).ExtendedParameters.Where(p => p.Key.StartsWith(PartsStatusPrefix, StringComparison.Ordinal))
                .Select(p => new HardwarePartsStatus { MachineId = machineId, PartsName = p.Key.Substring(PartsStatusPrefix.Length), Status = (HardwarePartsState)Enum.Parse(typeof(HardwarePartsState), p.Value) })
                .OrderBy(p => p.PartsName, StringComparer.Ordinal).ToArray());
        }

        public Dictionary<Guid, Parts[]> EnumeratePartsByMachineIds(Guid[] machineIds)
        {
            return Read(t => (machineIds ?? new Guid[0]).Distinct().ToDictionary(id => id, id => PartsOf(t, ReadMachine(t, id)).ToArray()));
        }

        /// <summary>
        /// Each machine's processors with the parts group (its sockets, cores and threads) that holds it; a machine
        /// with no processor or no such group has none (null: the resource monitor reads the group and first processor of each machine asked for).
        /// </summary>
        public Dictionary<Guid, MachineProcessor> GetMachinesSocketInfo(Guid[] machineIds)
        {
            return Read(t => (machineIds ?? new Guid[0]).Distinct().Select(id => new { id, processor = new MachineProcessor
            {
                PartsGroup = PartsGroupsOf(t, id).OrderByDescending(g => g.CpuSockets).FirstOrDefault(),
                Processors = PartsOf(t, ReadMachine(t, id)).Where(p => p.Type == PartsType.Processor).ToArray(),
            } }).ToDictionary(m => m.id, m => m.processor.Processors.Length > 0 && m.processor.PartsGroup != null ? m.processor : null));
        }

        /// <summary>The address of the machine's first NIC (by location), or null when it has none.</summary>
        public string GetMachinePrimaryMacAddress(Guid machineIdentifier)
        {
            return Read(t => PartsOf(t, ReadMachine(t, machineIdentifier)).Where(p => p.Type == PartsType.Nic && !string.IsNullOrEmpty(p.Address))
                .OrderBy(p => p.Location, StringComparer.Ordinal).Select(p => p.Address).FirstOrDefault());
        }

        private static Machine RelatedMachine(Guid id, string known, string wanted)
        {
            return Read(t =>
            {
                ReadMachine(t, id);
                using (SqlCommand command = new SqlCommand(string.Format("SELECT {0} FROM TBL_LogicalMachineRelation WHERE {1} = @Id", wanted, known), t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", id);
                    object related = command.ExecuteScalar();
                    return related == null || related is DBNull ? null : t.GetDao<Dao.Machine>().Read((Guid)related);
                }
            });
        }

        /// <summary>The logical machine the physical machine stands for, or null.</summary>
        public Machine GetLogicalMachine(Guid physicalMachineId)
        {
            return RelatedMachine(physicalMachineId, "PhysicalMachineId", "LogicalMachineId");
        }

        /// <summary>The physical machine behind the logical machine, or null.</summary>
        public Machine GetPhysicalMachine(Guid logicalMachineId)
        {
            return RelatedMachine(logicalMachineId, "LogicalMachineId", "PhysicalMachineId");
        }

        /// <summary>The OS services of the machine (as its collect recorded them).</summary>
        public OsServiceSetting[] EnumerateOsServiceSettingByMachineId(Guid machineId)
        {
            return Read(t => t.GetDao<Dao.OsServiceSetting>().Enumerate(ReadMachine(t, machineId)).OrderBy(s => s.Name).ToArray());
        }

        /// <summary>Writes the OS service's setting (whether a start waits for it).</summary>
        public void UpdateOsServiceSetting(OsServiceSetting setting)
        {
            Change(t =>
            {
                if (t.GetDao<Dao.OsServiceSetting>().Read(setting.Identifier) == null)
                {
                    throw NotFound("OS service", setting.Name);
                }
                t.GetDao<Dao.OsServiceSetting>().Update(setting);
            });
        }

        /// <summary>Resets the hardware status of the machines (or of another kind's objects, as disk arrays) to Ready (a job).</summary>
        public string ResetObjectHardwareStatus(Guid[] targetIds, ElementType type)
        {
            string number = null;
            Change(t =>
            {
                if (type == ElementType.DiskArray)
                {
                    List<DiskArray> arrays = (targetIds ?? new Guid[0]).Select(id => ReadDiskArray(t, id)).ToList();
                    foreach (DiskArray array in arrays)
                    {
                        array.HardwareStatus = HardwareStatus.Ready;
                        t.GetDao<Dao.DiskArray>().Update(array, false);
                    }
                    number = RecordJob(t, "ResetObjectHardwareStatus", arrays.Select(a => a.Identifier).ToList(), arrays.Select(a => a.Name));
                    return;
                }
                List<Machine> machines = (targetIds ?? new Guid[0]).Select(id => ReadMachine(t, id)).ToList();
                foreach (Machine machine in machines)
                {
                    machine.HardwareStatus = HardwareStatus.Ready;
                    t.GetDao<Dao.Machine>().Update(machine);
                }
                number = RecordJob(t, "ResetObjectHardwareStatus", machines.Select(m => m.Identifier).ToList(), machines.Select(m => m.Name));
            });
            return number;
        }

        /// <summary>
        /// Sets statuses of the element: each mode names a value of one of its status kinds, as
        /// "Kind=Value" (HardwareStatus=Faulted, MaintenanceStatus=On...) or, for the hardware
        /// status, its value alone; a mode that names none is refused.
        /// </summary>
        private static void SetStatuses(ModelBase element, IEnumerable<string> modes)
        {
            foreach (string word in modes)
            {
                string[] pair = word.Split('=');
                System.Reflection.PropertyInfo property = element.GetType().GetProperty(pair.Length == 2 ? pair[0] : "HardwareStatus",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                string value = pair[pair.Length - 1];
                if (property == null || !property.PropertyType.IsEnum || !property.Name.EndsWith("Status") || !Enum.GetNames(property.PropertyType).Any(n => string.Equals(n, value, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new FaultException<ArgumentException>(new ArgumentException("Unknown status: " + word), "Unknown status: " + word);
                }
                property.SetValue(element, Enum.Parse(property.PropertyType, value, true), null);
            }
        }

        /// <summary>Sets statuses of the machines (see SetStatuses; the modes separated by spaces).</summary>
        public void ChangeMachineStatus(Guid[] machineIds, string mode)
        {
            Change(t =>
            {
                foreach (Machine machine in (machineIds ?? new Guid[0]).Select(id => ReadMachine(t, id)).ToList())
                {
                    SetStatuses(machine, (mode ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    t.GetDao<Dao.Machine>().Update(machine);
                }
            });
        }

        /// <summary>The machine's settings: its manufacturer's id as its collect recorded it (among its extended parameters; 0 when none was).</summary>
        public MachineSettings GetMachineSettingsByMachineId(Guid machineId)
        {
            return Read(t =>
            {
                Machine machine = ReadMachine(t, machineId);
                string manufacturer;
                int id;
                machine.ExtendedParameters.TryGetValue("ManufacturerId", out manufacturer);
                return new MachineSettings { Identifier = machine.Identifier, ManufacturerId = int.TryParse(manufacturer, out id) ? id : 0 };
            });
        }

        /// <summary>The software's images with the command options set for them on the target at that point (none set: no option).</summary>
        public SoftwareCommandOptionDetail EnumerateCommandOptions(Guid targetId, Guid softwareId, ScenarioPoint scenarioPoint)
        {
            return Read(t =>
            {
                Scenario software = t.GetDao<Dao.Scenario>().Read(softwareId);
                if (software == null)
                {
                    throw NotFound("Software", softwareId);
                }
                return new SoftwareCommandOptionDetail
                {
                    SoftwareImageDetailList = t.GetDao<Dao.ScenarioImage>().Enumerate(software).ToList().Select(image =>
                    {
                        string option;
                        image.ExtendedParameters.TryGetValue("CommandOption." + targetId.ToString("N") + "." + scenarioPoint, out option);
                        SoftwareImageDetail detail = new SoftwareImageDetail { CommandOption = option, EnabledCommandOption = option != null, ScenarioPoint = scenarioPoint };
                        detail.Copy<ScenarioImage>(image);
                        return detail;
                    }).ToArray(),
                };
            });
        }
    }
}
