// Part of the management-server stand-in: a machine's deployed history as the deployments leave it
// in pvminf (TBL_DeployHistory, with the software's type from TBL_Scenario and the image's name
// from TBL_ScenarioImage), and what a host or group sets for a software at a point: its images'
// command options (an extended parameter of each image, as EnumerateCommandOptions reads them) and
// the permissions of its deployed files (an extended parameter of the software).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The machine's deployed history, newest first; without allFlag the latest of each software only.</summary>
        public DeployHistory[] EnumerateDeployHistoryByMachineId(Guid machineId, bool allFlag)
        {
            return Read(t =>
            {
                ReadMachine(t, machineId);
                List<DeployHistory> list = new List<DeployHistory>();
                using (SqlDataReader reader = SoftwareCommand(t, "SELECT h.Identifier, h.ScenarioId, h.CurrentNumber, h.LastUpdateDate, s.Type, i.Name FROM TBL_DeployHistory h"
                    + " LEFT JOIN TBL_Scenario s ON s.Identifier = h.ScenarioId LEFT JOIN TBL_ScenarioImage i ON i.Identifier = h.ScenarioImageId"
                    + " WHERE h.MachineId = @Machine ORDER BY h.CurrentNumber DESC", P("@Machine", machineId)).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new DeployHistory
                        {
                            Identifier = reader.GetGuid(0),
                            ScenarioId = reader.IsDBNull(1) ? Guid.Empty : reader.GetGuid(1),
                            GenerationNumber = reader.IsDBNull(2) ? 0 : Convert.ToInt32(reader.GetValue(2)),
                            DeployDate = reader.IsDBNull(3) ? DateTime.MinValue : Convert.ToDateTime(reader.GetValue(3)),
                            ScenarioType = reader.IsDBNull(4) ? ScenarioType.None : (ScenarioType)Convert.ToInt32(reader.GetValue(4)),
                            ScenarioImageName = reader.IsDBNull(5) ? null : reader.GetString(5),
                        });
                    }
                }
                return (allFlag ? list : list.GroupBy(h => h.ScenarioId).Select(g => g.First()).ToList()).ToArray();
            });
        }

        /// <summary>Each image's command option on the target at the detail's point (an image whose option is not enabled loses it).</summary>
        public void UpdateCommandOptions(Guid targetId, SoftwareCommandOptionDetail softwareCommandOptionDetail)
        {
            Change(t =>
            {
                foreach (SoftwareImageDetail detail in softwareCommandOptionDetail.SoftwareImageDetailList ?? new SoftwareImageDetail[0])
                {
                    ScenarioImage image = t.GetDao<Dao.ScenarioImage>().Read(detail.Identifier);
                    if (image == null)
                    {
                        throw NotFound("Image", detail.Identifier);
                    }
                    string key = "CommandOption." + targetId.ToString("N") + "." + detail.ScenarioPoint;
                    image.ExtendedParameters.Remove(key);
                    if (detail.EnabledCommandOption)
                    {
                        image.ExtendedParameters[key] = detail.CommandOption ?? "";
                    }
                    t.GetDao<Dao.ScenarioImage>().Update(image);
                }
            });
        }

        private static string FilePermissionKey(Guid targetId, ScenarioPoint point)
        {
            return "FilePermission." + targetId.ToString("N") + "." + point;
        }

        /// <summary>The permissions set for the software's files on the target (a host or group) at the point; none set: one with the target's OS type and the software's image only.</summary>
        public DeployFilePermission GetFilePermission(Guid targetId, Guid softwareId, ScenarioPoint scenarioPoint)
        {
            return Read(t =>
            {
                string xml;
                if (ReadSoftware(t, softwareId).ExtendedParameters.TryGetValue(FilePermissionKey(targetId, scenarioPoint), out xml))
                {
                    return FromXml<DeployFilePermission>(xml);
                }
                ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(targetId);
                ServerGroup group = ReadGroup(t, host == null ? targetId : host.OwnerGroupId);
                return new DeployFilePermission
                {
                    TargetId = targetId, ScenarioPoint = scenarioPoint, OperatingSystemType = group.OperatingSystemType,
                    ScenarioImageId = ReadSoftware(t, softwareId).ScenarioImageId,
                };
            });
        }

        /// <summary>Keeps each permission for the software of its image, its target and point.</summary>
        public void UpdateFilePermission(DeployFilePermission[] deployFilePermissionList)
        {
            Change(t =>
            {
                foreach (DeployFilePermission permission in deployFilePermissionList ?? new DeployFilePermission[0])
                {
                    ScenarioImage image = t.GetDao<Dao.ScenarioImage>().Read(permission.ScenarioImageId);
                    if (image == null)
                    {
                        throw NotFound("Image", permission.ScenarioImageId);
                    }
                    Scenario software = ReadSoftware(t, image.ScenarioId);
                    software.ExtendedParameters[FilePermissionKey(permission.TargetId, permission.ScenarioPoint)] = ToXml(permission);
                    t.GetDao<Dao.Scenario>().Update(software);
                }
            });
        }
    }
}
