// Part of the management-server stand-in: a machine's deployed history as the deployments leave it
// in pvminf (TBL_DeployHistory, with the software's type from TBL_Scenario and the image's name
// from TBL_ScenarioImage).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;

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
    }
}
