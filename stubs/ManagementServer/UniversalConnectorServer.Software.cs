// Part of the management-server stand-in: the software (TBL_Scenario with its images,
// TBL_ScenarioImage), the software set on a group or host (TBL_ScenarioRelation), the software
// installed on a machine (TBL_InstalledSoftware) and its deployment. The stand-in installs nothing:
// a deployment is a job it records as finished, leaving each machine's deployed history
// (TBL_DeployHistory) as the job's end does.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using Transaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        private static SqlCommand SoftwareCommand(Transaction t, string text, params KeyValuePair<string, object>[] parameters)
        {
            SqlCommand command = new SqlCommand(text, t.Connection, t.DbTransaction);
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }
            return command;
        }

        private static KeyValuePair<string, object> P(string name, object value)
        {
            return new KeyValuePair<string, object>(name, value);
        }

        /// <summary>The software set on the group or host (TBL_ScenarioRelation), in their order.</summary>
        private static List<KeyValuePair<ScenarioRelation, Scenario>> SoftwareOf(Transaction t, Guid targetId)
        {
            List<ScenarioRelation> relations = new List<ScenarioRelation>();
            using (SqlDataReader reader = SoftwareCommand(t, "SELECT Identifier, ScenarioId, Priority, ScenarioPoint FROM TBL_ScenarioRelation WHERE TargetId = @Target", P("@Target", targetId)).ExecuteReader())
            {
                while (reader.Read())
                {
                    relations.Add(new ScenarioRelation
                    {
                        Identifier = reader.GetGuid(0),
                        ScenarioId = reader.GetGuid(1),
                        Priority = reader.IsDBNull(2) ? 0 : reader.GetInt32(2),
                        ScenarioPoint = reader.IsDBNull(3) ? ScenarioPoint.None : (ScenarioPoint)reader.GetInt32(3),
                    });
                }
            }
            return relations.OrderBy(r => r.Priority)
                .Select(r => new KeyValuePair<ScenarioRelation, Scenario>(r, t.GetDao<Dao.Scenario>().Read(r.ScenarioId)))
                .Where(p => p.Value != null).ToList();
        }

        public SoftwareDetail GetSoftwareDetailBySoftwareId(Guid ScenarioIdentifier)
        {
            return Read(t => SoftwareDetailOf(t, ReadSoftware(t, ScenarioIdentifier)));
        }

        /// <summary>Writes the software and its image.</summary>
        public void UpdateSoftwareDetail(SoftwareDetail softwareDetail, bool isUpdateRootPassword)
        {
            Change(t =>
            {
                ReadSoftware(t, softwareDetail.Identifier);
                // The software's own file permission (its deploy folder, account and permissions), kept as a target's is, with no target.
                softwareDetail.ExtendedParameters.Remove(FilePermissionKey(Guid.Empty, ScenarioPoint.None));
                if (softwareDetail.DeployFilePermission != null)
                {
                    softwareDetail.ExtendedParameters[FilePermissionKey(Guid.Empty, ScenarioPoint.None)] = ToXml(softwareDetail.DeployFilePermission);
                }
                t.GetDao<Dao.Scenario>().Update(softwareDetail);
                if (softwareDetail.ScenarioImage != null && t.GetDao<Dao.ScenarioImage>().Read(softwareDetail.ScenarioImage.Identifier) != null)
                {
                    t.GetDao<Dao.ScenarioImage>().Update(softwareDetail.ScenarioImage, isUpdateRootPassword);
                }
            });
        }

        /// <summary>The software set on the host, each with its place in the host's deployment.</summary>
        public SoftwareDetail[] EnumerateSoftwareDetailByServerDefinitionId(Guid serverDefinitionIdentifier)
        {
            return Read(t =>
            {
                ReadHost(t, serverDefinitionIdentifier);
                return SoftwareOf(t, serverDefinitionIdentifier).Select(p =>
                {
                    SoftwareDetail detail = SoftwareDetailOf(t, p.Value);
                    detail.Priority = p.Key.Priority;
                    detail.ScenarioPoint = p.Key.ScenarioPoint;
                    return detail;
                }).ToArray();
            });
        }

        /// <summary>The group or host has exactly the software listed, in the order and at the points given.</summary>
        public void SetSoftwareAll(Guid targetIdentifier, ScenarioRelationCollection scenarioRelationList)
        {
            Change(t =>
            {
                SoftwareCommand(t, "DELETE FROM TBL_ScenarioRelation WHERE TargetId = @Target", P("@Target", targetIdentifier)).ExecuteNonQuery();
                foreach (ScenarioRelation relation in scenarioRelationList ?? new ScenarioRelationCollection())
                {
                    ReadSoftware(t, relation.ScenarioId);
                    SoftwareCommand(t, "INSERT INTO TBL_ScenarioRelation (Identifier, ScenarioId, TargetId, Priority, ScenarioPoint, LastUpdateDate) VALUES (@Identifier, @Scenario, @Target, @Priority, @Point, @Date)",
                        P("@Identifier", Guid.NewGuid()), P("@Scenario", relation.ScenarioId), P("@Target", targetIdentifier),
                        P("@Priority", relation.Priority), P("@Point", (int)relation.ScenarioPoint), P("@Date", DateTime.Now)).ExecuteNonQuery();
                }
            });
        }

        /// <summary>The images each software may be deployed with (its command options as stored with each image).</summary>
        public Dictionary<Guid, SoftwareCommandOptionDetail> EnumerateOptionBySoftwareIds(Guid[] softwareIds)
        {
            return Read(t =>
            {
                Dictionary<Guid, SoftwareCommandOptionDetail> options = new Dictionary<Guid, SoftwareCommandOptionDetail>();
                foreach (Guid id in softwareIds ?? new Guid[0])
                {
                    ReadSoftware(t, id);
                    options[id] = new SoftwareCommandOptionDetail
                    {
                        SoftwareImageDetailList = ImagesOf(t, id).Select(i =>
                        {
                            SoftwareImageDetail image = new SoftwareImageDetail();
                            image.Copy(i);
                            string option;
                            image.CommandOption = i.ExtendedParameters.TryGetValue("CommandOption", out option) ? option : null;
                            return image;
                        }).ToArray(),
                    };
                }
                return options;
            });
        }

        /// <summary>The software installed on the machine (as last collected).</summary>
        public InstalledSoftwareCollection EnumerateInstalledSoftwareByMachineId(Guid machineIdentifier)
        {
            InstalledSoftwareCollection installed = new InstalledSoftwareCollection();
            installed.AddRange(Read(t => t.GetDao<Dao.InstalledSoftware>().Enumerate(ReadMachine(t, machineIdentifier)).ToList()));
            return installed;
        }

        /// <summary>
        /// Records the deployment of the software to the machines as a finished job, each machine's history gaining each software;
        /// the job names the command options given that its images run with (those enabled).
        /// </summary>
        private static string Deploy(Transaction t, IEnumerable<Guid> machineIds, IEnumerable<Guid> softwareIds, Dictionary<Guid, SoftwareCommandOptionDetail> options = null)
        {
            List<Scenario> software = softwareIds.Distinct().Select(id => ReadSoftware(t, id)).ToList();
            List<string> names = new List<string>();
            List<Guid> machines = machineIds.Distinct().ToList();
            foreach (Guid machineId in machines)
            {
                names.Add(ReadMachine(t, machineId).Name);
                int number = Convert.ToInt32(SoftwareCommand(t, "SELECT COUNT(*) FROM TBL_DeployHistory WHERE MachineId = @Machine", P("@Machine", machineId)).ExecuteScalar());
                foreach (Scenario item in software)
                {
                    SoftwareCommand(t, "INSERT INTO TBL_DeployHistory (Identifier, MachineId, ScenarioId, ScenarioImageId, CurrentNumber, ScenarioPoint, LastUpdateDate) VALUES (@Identifier, @Machine, @Scenario, @Image, @Number, @Point, @Date)",
                        P("@Identifier", Guid.NewGuid()), P("@Machine", machineId), P("@Scenario", item.Identifier), P("@Image", item.ScenarioImageId),
                        P("@Number", ++number), P("@Point", (int)ScenarioPoint.None), P("@Date", DateTime.Now)).ExecuteNonQuery();
                }
            }
            Func<Scenario, string> used = s => options == null || !options.ContainsKey(s.Identifier) || options[s.Identifier].SoftwareImageDetailList == null ? ""
                : string.Concat(options[s.Identifier].SoftwareImageDetailList.Where(i => i.EnabledCommandOption).Select(i => " (" + i.Name + ": " + i.CommandOption + ")").ToArray());
            return RecordJob(t, "Deploy " + string.Join(",", software.Select(s => s.Name + used(s)).ToArray()), machines.Count == 1 ? machines[0] : Guid.Empty, string.Join(",", names.ToArray()));
        }

        /// <summary>The machines the hosts of the group run on.</summary>
        private static List<Guid> MachinesOfGroup(Transaction t, Guid groupId)
        {
            return t.GetDao<Dao.ServerDefinition>().Enumerate(ReadGroup(t, groupId)).Where(h => h.MachineId != Guid.Empty).Select(h => h.MachineId).ToList();
        }

        private static string DeployJob(Func<Transaction, string> deploy)
        {
            string job = null;
            Change(t => job = deploy(t));
            return job;
        }

        public string DistributeSoftwareToMachines(Guid[] machineIds, ScenarioCollection scenarioCollect, bool isForce, Dictionary<string, int> info)
        {
            return DeployJob(t => Deploy(t, machineIds ?? new Guid[0], (scenarioCollect ?? new ScenarioCollection()).Select(s => s.Identifier)));
        }

        public string DistributeSoftwareWithOption(Guid[] machineIds, Dictionary<Guid, SoftwareCommandOptionDetail> softwareAndOption, Dictionary<string, int> info)
        {
            return DeployJob(t => Deploy(t, machineIds ?? new Guid[0], (softwareAndOption ?? new Dictionary<Guid, SoftwareCommandOptionDetail>()).Keys, softwareAndOption));
        }

        public string DistributeSoftwareWithBackupRestoreOption(Guid[] machineIds, Dictionary<Guid, SoftwareCommandOptionDetail> softwareAndOption, Dictionary<string, int> info, Dictionary<Guid, string> backupOption, Dictionary<Guid, string> restoreOption)
        {
            return DistributeSoftwareWithOption(machineIds, softwareAndOption, info);
        }

        /// <summary>Deploys the software set on the group to the machines its hosts run on.</summary>
        public string DistributeSoftwareToMachinesInGroup(Guid serverGroupIdentifier, bool option, bool isSequential)
        {
            return DeployJob(t => Deploy(t, MachinesOfGroup(t, serverGroupIdentifier), SoftwareOf(t, serverGroupIdentifier).Select(p => p.Value.Identifier)));
        }

        public string DistributeSoftwareToMachinesInGroupWithSoftware(Guid serverGroupIdentifier, ScenarioCollection softwareList, bool isSequential)
        {
            return DeployJob(t => Deploy(t, MachinesOfGroup(t, serverGroupIdentifier), (softwareList ?? new ScenarioCollection()).Select(s => s.Identifier)));
        }

        /// <summary>Deploys the software set on the host the machine runs as, and on its group, to the machine.</summary>
        public string DistributeSoftwareToMachine(Guid machineIdentifier, bool option)
        {
            return DeployJob(t =>
            {
                ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(ReadMachine(t, machineIdentifier));
                if (host == null)
                {
                    throw NotFound("Host of the machine", machineIdentifier);
                }
                IEnumerable<Guid> software = SoftwareOf(t, host.OwnerGroupId).Concat(SoftwareOf(t, host.Identifier)).Select(p => p.Value.Identifier);
                return Deploy(t, new[] { machineIdentifier }, software);
            });
        }

        /// <summary>Collects the software of the kind from its managers (a finished job: the stand-in reads no manager).</summary>
        public string CollectSoftware(ScenarioType type)
        {
            return DeployJob(t => RecordJob(t, "Collect software", Guid.Empty, type.ToString()));
        }

        /// <summary>The kind of software the web console lists a software of the type under.</summary>
        private static string SoftwareKind(ScenarioType type)
        {
            return (type & TemplateTypes) != 0 ? "Template"
                : (type & ScenarioType.Backup) != 0 ? "CreateBackup"
                : (type & ScenarioType.Restore) != 0 ? "BackupImage"
                : (type & ScenarioType.IncludeOSImage) != 0 ? "OSImage"
                : (type & ScenarioType.DeploymentManager) != 0 ? "DPM(Other)"
                : (type & (ScenarioType.Script | ScenarioType.LocalScript)) != 0 ? "Script"
                : (type & ScenarioType.DeployFile) != 0 ? "DeployFile"
                : "Other";
        }

        /// <summary>
        /// The number of software of each kind the web console lists: OS images, templates, backup
        /// and restore tasks, other deployment manager software, scripts, files to deploy, the rest.
        /// </summary>
        public Dictionary<string, string> GetSoftwareSummary()
        {
            return Read(t =>
            {
                Dictionary<string, string> summary = new[] { "OSImage", "Template", "CreateBackup", "BackupImage", "DPM(Other)", "Script", "DeployFile", "Other" }.ToDictionary(k => k, k => "0");
                foreach (IGrouping<string, Scenario> group in t.GetDao<Dao.Scenario>().Enumerate().ToList().GroupBy(s => SoftwareKind(s.Type)))
                {
                    summary[group.Key] = group.Count().ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                return summary;
            });
        }

        /// <summary>
        /// Takes the machines out of the deployment manager (their relations to deployment manager
        /// servers and their deployed history); answers the job's number.
        /// </summary>
        public string DeleteDpmInformationOfMachines(Guid[] machineIds, bool clear, bool force, Dictionary<string, int> info)
        {
            return DeployJob(t =>
            {
                HashSet<Guid> dpm = new HashSet<Guid>(t.GetDao<Dao.Manager>().Enumerate()
                    .Where(m => m.Type == ManagerType.DpmServer || m.Type == ManagerType.DpmWinLinux || m.Type == ManagerType.DpmHpux).Select(m => m.Identifier));
                List<string> names = new List<string>();
                foreach (Guid id in machineIds ?? new Guid[0])
                {
                    names.Add(ReadMachine(t, id).Name);
                    foreach (Guid manager in dpm)
                    {
                        SoftwareCommand(t, "DELETE FROM TBL_ManagerRelation WHERE ManagerId = @Manager AND TargetId = @Machine", P("@Manager", manager), P("@Machine", id)).ExecuteNonQuery();
                    }
                    SoftwareCommand(t, "DELETE FROM TBL_DeployHistory WHERE MachineId = @Machine", P("@Machine", id)).ExecuteNonQuery();
                }
                return RecordJob(t, "Delete deployment manager information", (machineIds ?? new Guid[0]).Length == 1 ? machineIds[0] : Guid.Empty, string.Join(",", names.ToArray()));
            });
        }

        /// <summary>Deletes the deployed history of the machines (of the hosts' or groups' machines; of every machine with none given).</summary>
        public void DeleteDeployHistory(ElementType targetType, Guid[] targetIds)
        {
            Change(t =>
            {
                if (targetIds == null)
                {
                    SoftwareCommand(t, "DELETE FROM TBL_DeployHistory").ExecuteNonQuery();
                    return;
                }
                List<Guid> machines = new List<Guid>();
                foreach (Guid id in targetIds)
                {
                    switch (targetType)
                    {
                        case ElementType.ServerGroup:
                            machines.AddRange(MachinesOfGroup(t, id));
                            break;
                        case ElementType.ServerDefinition:
                            machines.Add(ReadHost(t, id).MachineId);
                            break;
                        default:
                            machines.Add(ReadMachine(t, id).Identifier);
                            break;
                    }
                }
                foreach (Guid machine in machines)
                {
                    SoftwareCommand(t, "DELETE FROM TBL_DeployHistory WHERE MachineId = @Machine", P("@Machine", machine)).ExecuteNonQuery();
                }
            });
        }
    }
}
