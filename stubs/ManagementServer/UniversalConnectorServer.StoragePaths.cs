// Part of the management-server stand-in: the HBAs set on a disk array's controller (TBL_Parts of
// type Hba related to the controller in TBL_DiskControllerRelation; a machine's own HBA of the same
// address is the one set), the paths from the machines' HBAs to the controllers (002's
// DiskArrayPath), and the indication filters of the SMI-S storage managers (kept in each manager's
// extended parameters). The stand-in reaches no array: each job changes pvminf as its end would and
// is recorded as finished.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The extended parameter of an SMI-S manager that holds the indication filter registered on it (the job that registered it).</summary>
        private const string IndicationFilterKey = "IndicationFilter";

        private static DiskController ReadController(Transaction t, Guid arrayId, Guid controllerId)
        {
            DiskController controller = ControllersOf(t, ReadDiskArray(t, arrayId).Identifier).FirstOrDefault(c => c.Identifier == controllerId);
            if (controller == null)
            {
                throw NotFound("Disk controller", controllerId);
            }
            return controller;
        }

        /// <summary>The HBAs of the address (WWPN), any case.</summary>
        private static List<Parts> HbasOfAddress(Transaction t, string address)
        {
            List<Guid> ids = new List<Guid>();
            using (SqlCommand command = new SqlCommand("SELECT Identifier FROM TBL_Parts WHERE Type = @Type AND UPPER(Address) = UPPER(@Address)", t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Type", (int)PartsType.Hba);
                command.Parameters.AddWithValue("@Address", address ?? string.Empty);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ids.Add(reader.GetGuid(0));
                    }
                }
            }
            return t.GetDao<Dao.Parts>().Enumerate(ids).ToList();
        }

        private static bool HeldByMachine(Transaction t, Guid partsId)
        {
            return Ids(t, "SELECT MachineId FROM TBL_MachineRelation WHERE TargetId = @Id", partsId).Count > 0
                || Ids(t, "SELECT PartsGroupId FROM TBL_PartsGroupRelation WHERE TargetId = @Id", partsId).Count > 0;
        }

        /// <summary>Sets the HBA of the address on the controller: a machine's HBA of that address, else one made for it (its node address kept).</summary>
        public string SetHba(Guid diskArrayId, Guid diskcontrollerId, Parts parts)
        {
            string job = null;
            Change(t =>
            {
                DiskController controller = ReadController(t, diskArrayId, diskcontrollerId);
                Parts hba = HbasOfAddress(t, parts.Address).OrderByDescending(p => HeldByMachine(t, p.Identifier)).FirstOrDefault();
                if (hba == null)
                {
                    hba = new Parts { Type = PartsType.Hba, Address = parts.Address, ExpandedAddress = parts.ExpandedAddress, ManagedStatus = parts.ManagedStatus };
                    t.GetDao<Dao.Parts>().Create(hba);
                }
                else if (!string.IsNullOrEmpty(parts.ExpandedAddress) && parts.ExpandedAddress != hba.ExpandedAddress)
                {
                    hba.ExpandedAddress = parts.ExpandedAddress;
                    t.GetDao<Dao.Parts>().Update(hba);
                }
                t.GetDao<Dao.Parts>().Connect(controller, new[] { hba });
                job = RecordJob(t, "SetHba", controller.Identifier, controller.Name + ": " + parts.Address);
            });
            return job;
        }

        /// <summary>Takes the HBA of the address off the controller; an HBA that no machine holds and no controller has left goes.</summary>
        public string ReleaseHba(Guid diskArrayId, Guid diskcontrollerId, Parts parts)
        {
            string job = null;
            Change(t =>
            {
                DiskController controller = ReadController(t, diskArrayId, diskcontrollerId);
                Parts hba = t.GetDao<Dao.Parts>().Enumerate(controller, PartsType.Hba)
                    .FirstOrDefault(p => string.Equals(p.Address, parts.Address, StringComparison.OrdinalIgnoreCase)
                        && (string.IsNullOrEmpty(parts.ExpandedAddress) || string.Equals(p.ExpandedAddress, parts.ExpandedAddress, StringComparison.OrdinalIgnoreCase)));
                if (hba == null)
                {
                    throw NotFound("HBA of " + controller.Name, parts.Address);
                }
                t.GetDao<Dao.Parts>().Disconnect(controller, new[] { hba });
                if (!HeldByMachine(t, hba.Identifier) && Ids(t, "SELECT DiskControllerId FROM TBL_DiskControllerRelation WHERE TargetId = @Id", hba.Identifier).Count == 0)
                {
                    t.GetDao<Dao.Parts>().Delete(hba);
                }
                job = RecordJob(t, "ReleaseHba", controller.Identifier, controller.Name + ": " + parts.Address);
            });
            return job;
        }

        /// <summary>The paths of the machine's HBAs to the arrays' controllers; of every machine, and the HBAs set that no machine holds, when none is named.</summary>
        public DiskArrayPath[] GetMachinePath(Machine machine)
        {
            return Read(t => t.GetDao<Dao.DiskArrayPath>().Enumerate(machine == null ? null : ReadMachine(t, machine.Identifier)).ToArray());
        }

        private static List<Manager> SmisManagers(Transaction t)
        {
            return t.GetDao<Dao.Manager>().Enumerate().Where(m => m.Type == ManagerType.SmisService).ToList();
        }

        /// <summary>Registers the indication filter on every SMI-S storage manager.</summary>
        public string RegisterFilter()
        {
            string job = null;
            Change(t =>
            {
                List<Manager> managers = SmisManagers(t);
                if (managers.Count == 0)
                {
                    throw NotFound("SMI-S storage manager", ManagerType.SmisService);
                }
                job = RecordJob(t, "IndicationRegisterFilter", Guid.Empty, string.Join(",", managers.Select(m => m.HostName).ToArray()));
                foreach (Manager manager in managers)
                {
                    manager.ExtendedParameters[IndicationFilterKey] = job;
                    t.GetDao<Dao.Manager>().Update(manager);
                }
            });
            return job;
        }

        /// <summary>Takes the indication filter off the SMI-S manager of the address (its URL's host, host name or IP address), or off every one when none is named.</summary>
        public string UnregisterFilter(string mngtarget)
        {
            string job = null;
            Change(t =>
            {
                List<Manager> managers = SmisManagers(t).Where(m => m.ExtendedParameters.ContainsKey(IndicationFilterKey)
                    && (string.IsNullOrEmpty(mngtarget)
                        || new[] { m.Url == null ? null : m.Url.Host, m.HostName, m.IpAddress == null ? null : m.IpAddress.ToString() }.Contains(mngtarget, StringComparer.OrdinalIgnoreCase))).ToList();
                if (managers.Count == 0)
                {
                    throw NotFound("Indication filter", mngtarget);
                }
                foreach (Manager manager in managers)
                {
                    manager.ExtendedParameters.Remove(IndicationFilterKey);
                    t.GetDao<Dao.Manager>().Update(manager);
                }
                job = RecordJob(t, "IndicationUnregisterFilter", Guid.Empty, string.Join(",", managers.Select(m => m.HostName).ToArray()));
            });
            return job;
        }
    }
}
