// Part of the management-server stand-in: the logical machine profile of a host, its computer system
// profile (the logical machine's name at its manager and its UUID) related to the host by
// TBL_ComputerSystemProfileRelation.
using System;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The computer system profile related to the host, or null.</summary>
        private static ComputerSystemProfile ReadLogicalMachine(Transaction t, Guid serverDefinitionId)
        {
            ReadHost(t, serverDefinitionId);
            Guid id = Guid.Empty;
            using (SqlCommand command = new SqlCommand("SELECT ComputerSystemProfileId FROM TBL_ComputerSystemProfileRelation WHERE TargetId = @Target", t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Target", serverDefinitionId);
                object found = command.ExecuteScalar();
                if (found is Guid)
                {
                    id = (Guid)found;
                }
            }
            return id == Guid.Empty ? null : t.GetDao<Dao.ComputerSystemProfile>().Read(id);
        }

        private static void DeleteLogicalMachine(Transaction t, ComputerSystemProfile profile)
        {
            using (SqlCommand command = new SqlCommand("DELETE FROM TBL_ComputerSystemProfileRelation WHERE ComputerSystemProfileId = @Id", t.Connection, t.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", profile.Identifier);
                command.ExecuteNonQuery();
            }
            t.GetDao<Dao.ComputerSystemProfile>().Delete(profile.Identifier);
        }

        /// <summary>The host's logical machine profile, or null when it has none.</summary>
        public MachineProfile GetLogicalMachineProfile(Guid serverDefinitionId)
        {
            return Read(t =>
            {
                ComputerSystemProfile system = ReadLogicalMachine(t, serverDefinitionId);
                return system == null ? null : new MachineProfile { ProfileName = system.ProfileName, ComputerSystemProfile = system };
            });
        }

        /// <summary>Gives the host the logical machine profile; one it has already is replaced only with forceUpdate.</summary>
        public void CreateLogicalMachineProfile(Guid serverDefinitionId, MachineProfile profile, bool forceUpdate)
        {
            Change(t =>
            {
                ComputerSystemProfile current = ReadLogicalMachine(t, serverDefinitionId);
                if (current != null && !forceUpdate)
                {
                    string message = "The host has a logical machine profile already: " + current.ProfileName;
                    throw new FaultException<ArgumentException>(new ArgumentException(message), message);
                }
                if (current != null)
                {
                    DeleteLogicalMachine(t, current);
                }
                ComputerSystemProfile system = profile.ComputerSystemProfile ?? new ComputerSystemProfile();
                system.Identifier = Guid.NewGuid();
                system.ProfileName = system.ProfileName ?? profile.ProfileName;
                t.GetDao<Dao.ComputerSystemProfile>().Create(system);
                using (SqlCommand command = new SqlCommand("INSERT INTO TBL_ComputerSystemProfileRelation (Identifier, ComputerSystemProfileId, TargetId, LastUpdateDate) VALUES (@Identifier, @Id, @Target, @Date)", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Identifier", Guid.NewGuid());
                    command.Parameters.AddWithValue("@Id", system.Identifier);
                    command.Parameters.AddWithValue("@Target", serverDefinitionId);
                    command.Parameters.AddWithValue("@Date", DateTime.Now);
                    command.ExecuteNonQuery();
                }
            });
        }

        public void UpdateLogicalMachineProfile(Guid serverDefinitionId, MachineProfile machineProfile)
        {
            Change(t =>
            {
                ComputerSystemProfile current = ReadLogicalMachine(t, serverDefinitionId);
                if (current == null)
                {
                    throw NotFound("Logical machine profile", serverDefinitionId);
                }
                ComputerSystemProfile system = machineProfile.ComputerSystemProfile ?? current;
                system.Identifier = current.Identifier;
                system.ProfileName = machineProfile.ProfileName ?? system.ProfileName;
                t.GetDao<Dao.ComputerSystemProfile>().Update(system);
            });
        }

        public void DeleteLogicalMachineProfile(Guid serverDefinitionId)
        {
            Change(t =>
            {
                ComputerSystemProfile current = ReadLogicalMachine(t, serverDefinitionId);
                if (current == null)
                {
                    throw NotFound("Logical machine profile", serverDefinitionId);
                }
                DeleteLogicalMachine(t, current);
            });
        }
    }
}
