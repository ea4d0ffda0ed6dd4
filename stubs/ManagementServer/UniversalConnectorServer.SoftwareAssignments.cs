// Part of the management-server stand-in: where a software is set to be distributed (the groups and
// hosts of TBL_ScenarioRelation that name it) and its release from there.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The groups and hosts the software is set on, each with its point and priority.</summary>
        public ScenarioAssignment[] EnumerateScenarioAssignment(Guid targetSoftwareId)
        {
            return Read(t =>
            {
                ReadSoftware(t, targetSoftwareId);
                List<ScenarioAssignment> assignments = new List<ScenarioAssignment>();
                using (SqlDataReader reader = SoftwareCommand(t, "SELECT TargetId, Priority, ScenarioPoint FROM TBL_ScenarioRelation WHERE ScenarioId = @Scenario", P("@Scenario", targetSoftwareId)).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        assignments.Add(new ScenarioAssignment
                        {
                            TargetId = reader.GetGuid(0),
                            Priority = reader.IsDBNull(1) ? 0 : reader.GetInt32(1),
                            ScenarioPoint = reader.IsDBNull(2) ? ScenarioPoint.None : (ScenarioPoint)reader.GetInt32(2),
                        });
                    }
                }
                foreach (ScenarioAssignment assignment in assignments)
                {
                    ServerGroup group = t.GetDao<Dao.ServerGroup>().Read(assignment.TargetId);
                    if (group != null)
                    {
                        assignment.Source = ProfileSource.Group;
                        assignment.TargetName = group.Name;
                        assignment.TargetPath = t.GetDao<Dao.ServerGroup>().GetFullPath(group);
                        continue;
                    }
                    ServerDefinition host = t.GetDao<Dao.ServerDefinition>().Read(assignment.TargetId);
                    if (host != null)
                    {
                        assignment.Source = ProfileSource.Host;
                        assignment.TargetName = host.HostName;
                        assignment.TargetPath = HostPath(t, host.Identifier);
                    }
                }
                return assignments.ToArray();
            });
        }

        /// <summary>Takes each software off the group or host the relation names (its Identifier), at its point and priority.</summary>
        public void ReleaseSoftware(ScenarioRelation[] targetRelationList)
        {
            Change(t =>
            {
                foreach (ScenarioRelation relation in targetRelationList ?? new ScenarioRelation[0])
                {
                    SoftwareCommand(t, "DELETE FROM TBL_ScenarioRelation WHERE TargetId = @Target AND ScenarioId = @Scenario AND ScenarioPoint = @Point AND Priority = @Priority",
                        P("@Target", relation.Identifier), P("@Scenario", relation.ScenarioId), P("@Point", (int)relation.ScenarioPoint), P("@Priority", relation.Priority)).ExecuteNonQuery();
                }
            });
        }
    }
}
