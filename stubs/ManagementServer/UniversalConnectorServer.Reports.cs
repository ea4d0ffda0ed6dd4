// Part of the management-server stand-in: the logon to the resource monitor and its indicators
// (read from the monitor's database, rm_database.xml beside the program, as the monitor's tools
// keep it), and the report document (011's ReportManager, with the report folders of
// HKLM SOFTWARE\CALTETIX\PVM\ReportDocument as setup writes them).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using MireZa.Performance;
using ZenvoNor.Model;
using ZenvoNor.ReportDocument;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The resource monitor's database, open.</summary>
        private static SqlConnection OpenMonitorDatabase()
        {
            DataBaseSetting setting = new DataBaseSettingFactory().Load(null);
            SqlConnection connection = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}",
                setting.ServerName, setting.InstanceName, setting.DataBaseName, setting.ConnectOptionString));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Logs on to the resource monitor: a user with a name (as the monitor's own logon takes),
        /// and its database reachable; else a fault.
        /// </summary>
        public void LogOnSysmonPfm(string sysmonService, string userName, string password, int port)
        {
            if (string.IsNullOrEmpty(userName))
            {
                throw new FaultException(string.Format("The logon to the resource monitor {0}:{1} was refused: no user.", sysmonService, port));
            }
            using (OpenMonitorDatabase())
            {
            }
        }

        /// <summary>The indicators the resource monitor defines, in the order it numbered them.</summary>
        public PerformanceIndicator[] EnumeratePerformanceIndicator(string sysmonService)
        {
            List<PerformanceIndicator> indicators = new List<PerformanceIndicator>();
            using (SqlConnection connection = OpenMonitorDatabase())
            using (SqlCommand command = new SqlCommand("SELECT Title FROM RM_PerformanceInformation ORDER BY CounterID", connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    indicators.Add(new PerformanceIndicator { Title = reader.GetString(0) });
                }
            }
            return indicators.ToArray();
        }

        /// <summary>The indicators the report definition's tables read for a group of that kind.</summary>
        public string[] GetPerformanceIndicatorsForReport(string definitionFile, ZenvoNor.ServerGroupType type)
        {
            try
            {
                return new ReportManager().GetRequiredPerformanceIndicators(definitionFile, type).ToArray();
            }
            catch (ReportDocumentException e)
            {
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// Has the report document write the report of the group, or of the host (a node of the
        /// group view), and answers its messages (the last names the file written).
        /// </summary>
        public string[] CreateReport(Guid targetId, string definitionFile, string outputFile, DateTime startTime, TimeSpan period, TimeSpan interval)
        {
            ServerGroup group = null;
            Machine machine = null;
            Read(t =>
            {
                group = t.GetDao<Dao.ServerGroup>().Read(targetId);
                ServerDefinition host = group == null ? t.GetDao<Dao.ServerDefinition>().Read(targetId) : null;
                machine = host == null || host.MachineId == Guid.Empty ? null : t.GetDao<Dao.Machine>().Read(host.MachineId);
                return 0;
            });
            if (group == null && machine == null)
            {
                throw NotFound("The report's target", targetId);
            }
            try
            {
                return (group != null
                    ? new ReportManager().CreateReportFile(group, definitionFile, outputFile, startTime, period, interval)
                    : new ReportManager().CreateReportFile(machine, definitionFile, outputFile, startTime, period, interval)).ToArray();
            }
            catch (ReportDocumentException e)
            {
                throw new FaultException(e.Message);
            }
        }
    }
}
