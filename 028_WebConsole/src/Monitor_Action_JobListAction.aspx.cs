using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

/// <summary>
/// The job history (JobList.aspx, the Monitor view's Job History node "id"): show lists the jobs of the last days (the
/// Monitor setting JobHistory.JobList.DefaultJobDays, as the dashboard reads it) with their steps, as the dashboard's
/// job list shows them, each job's number opening its detail (Monitor/EventDetail.aspx), and names the newest job
/// updated in those days; search lists those of the days given ("days"), or the jobs of the machine named
/// ("target"), newest first; log answers the log of the checked jobs ("selected", their numbers).
/// </summary>
public partial class Monitor_Action_JobListAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        IJobLogManager manager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
        int days = Math.Abs(CustomConfigManager.Instance.GetIntValue("Monitor", "JobHistory.JobList.DefaultJobDays", -1));
        switch (Request["action"])
        {
            case "show":
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                serializerData.Add("days", days);
                serializerData.Add("joblist", CreateJobList(manager.EnumerateJobDetail(Guid.Empty, DateTime.MaxValue, -days, new Dictionary<string, string>())));
                serializerData.Add("latestjob", manager.EnumerateLatestJob(TimeSpan.FromDays(days), 1, null, null).JobNumber ?? "");
                break;

            case "search":
                JobDetail[] jobs;
                if (string.IsNullOrEmpty(Request["target"]))
                {
                    days = SSCUtility.ParseStringToInt(Request["days"]);
                    jobs = manager.EnumerateJobDetail(Guid.Empty, DateTime.MaxValue, -days, new Dictionary<string, string>());
                }
                else
                {
                    // The machine of that name (the machine search finds those whose name or other values hold it).
                    IMachineManager machines = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
                    MachineDetail machine = machines.Search(Request["target"], false).Find(d => d.Machine.Name == Request["target"]);
                    if (machine == null)
                    {
                        throw new SSCWebException("Machine was not found: " + Request["target"]);
                    }
                    jobs = manager.EnumerateJobHistoryByModel(machine.Identifier, machine.Machine.Name, ElementType.Machine, Guid.Empty, false, 0);
                }
                serializerData.Add("joblist", CreateJobList(jobs));
                break;

            case "log":
                List<KeyValuePair<int, int>> numbers = new List<KeyValuePair<int, int>>();
                foreach (string jobNumber in SSCUtility.StringSplit(Request["selected"]))
                {
                    EventHistory job = manager.GetEventHistoryByEventNumber(jobNumber);
                    numbers.Add(new KeyValuePair<int, int>(job.JobIndexNumber, job.JobSubIndexNumber));
                }
                ManagementLogHistory[] logs = manager.EnumerateLogHistoryByJobNumber(EventHistoryLevel.Information, numbers.ToArray());
                Array.Sort(logs, SSCComparison.CompareLogDetailByAcceptDate);
                JobLogTableModel model = new JobLogTableModel();
                model.SetObjects(logs);
                serializerData.Add("loglist", SSCUtility.CreateSSCTableView(model));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>The jobs, newest first, in the dashboard's job list; the row of a job with its steps below it.</summary>
    private SSCTableView CreateJobList(JobDetail[] jobs)
    {
        Array.Sort(jobs, (a, b) => b.AcceptDate.CompareTo(a.AcceptDate));
        return Operating_Action_DashboardAction.CreateJobListTableView(jobs, new JobHistoryTableModel(Request["id"]));
    }

    /// <summary>The dashboard's job list, a job's number the link to its detail, as the operating log links it.</summary>
    private class JobHistoryTableModel : Operating_Action_DashboardAction.JobListTableModel
    {
        private readonly string nodeId;

        public JobHistoryTableModel(string nodeId)
            : base(6)
        {
            this.nodeId = nodeId;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = base.ConvertToCell(obj, column);
            JobDetail job = obj as JobDetail;
            if (column == 0 && job != null && !string.IsNullOrEmpty(job.JobNumber))
            {
                cell.type = "link";
                cell.href = "javascript:openSettingPageForErrorDialog('Monitor/EventDetail.aspx','Monitor/Action/EventDetailAction.aspx',{"
                    + "onDataFailure:function(){openDetailView(mainbody.lefttree.selected.id);},"
                    + "parameters:{'action':'show','id':'" + job.JobNumber + "'},"
                    + "actionParameters:{'action':'show','id':'" + job.JobNumber + "','parentId':'" + nodeId + "'}})";
            }
            return cell;
        }
    }

    /// <summary>A log entry: its date, level, job and message.</summary>
    private class JobLogTableModel : SSCTableModel
    {
        public JobLogTableModel()
            : base(4)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            ManagementLogHistory log = (ManagementLogHistory)obj;
            switch (column)
            {
                case 0:
                    return SSCTableCell.CreateDateTimeCell(log.EntryDate);
                case 1:
                    return SSCTableCell.CreateTextCell(JobLogUtility.GetGlobalizedLogLevel(log));
                case 2:
                    return SSCTableCell.CreateTextCell(log.JobNumber ?? "");
                default:
                    return SSCTableCell.CreateTextCell(log.Message);
            }
        }
    }
}
