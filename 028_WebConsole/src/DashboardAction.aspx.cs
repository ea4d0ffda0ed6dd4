/*
 * Answers the dashboard's requests with one JSON object. The object is built in a Hashtable and
 * written to the response at the end of Page_Load. The request's action value decides what goes
 * in: new job messages since the last poll, a job cancel followed by fresh tables, fresh tables
 * alone, or, by default, fresh tables plus the node path and polling settings. Table data comes
 * from the machine, job log and link manager services found through SSCUtility, and each result
 * becomes an SSCTableView through a table model. The session keeps the time of the last message
 * poll between requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using log4net;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Serialize;

public partial class Operating_Action_DashboardAction : SSCPage
{
    #region variables

    /// <summary>
    /// Holds every value of the reply under its JSON key. Hashtable.Add throws on a repeated key,
    /// so each key may be added only once per request, and CreateDashboardContent runs at most once
    /// in any branch.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    #endregion

    /// <summary>
    /// logger
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Operating_Action_DashboardAction).Name);

    /// <summary>
    /// Page load function
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">eventargs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or unknown action falls through to the default branch, which serves the first
        // full load.
        string action = this.Request["action"];

        if ("message".Equals(action))
        {
            //update job message view
            try
            {
                JobDetail[] jobDetailArray = GetJobDetail();
                this.UpdateMessageAction(jobDetailArray);
            }
            catch (Exception ex)
            {
                // If fetching or formatting fails, the error is logged and the reply still carries
                // a jobmessage key holding an empty array. This is safe because
                // UpdateMessageAction adds its key only as its last step.
                logger.Error(ex.Message, ex);
                //null date
                this.UpdateMessageAction(null);
            }
        }
        else if ("jobcancel".Equals(action))
        {
            JobCancelAction();
        }
        else if ("update".Equals(action))
        {
            CreateDashboardContent();
        }
        else
        {
            //default action
            this.CreateDashboardContent();
            // Only this branch sends the node path and polling settings; the update and jobcancel
            // branches send only the tables.
            this.serializerData.Add("nodepath", SSCUtility.GetNodepath(this.Request["id"]));

            // A per-user interval in the session wins. When it is null or empty, the global
            // setting is used, or "5" if that is also unset.
            string jobMessageUpdateTime = (string)Session["jobmessageupdatetime"];

            //No set user different config , Use global config.
            if (String.IsNullOrEmpty(jobMessageUpdateTime))
            {
                jobMessageUpdateTime = CustomConfigManager.Instance.GetStringValue("Monitor", "Dashboard.DefaultUpdateTime", "5");
            }
            
            this.serializerData.Add("monitorsetting", jobMessageUpdateTime);
         
      

            // The job count limit comes only from global config, defaulting to "100". Both
            // settings are sent as strings.
            string monitorMaxCount = CustomConfigManager.Instance.GetStringValue("Monitor", "Dashboard.DefaultMaxJobCount", "100");
            
            this.serializerData.Add("monitorsettingmaxcount", monitorMaxCount);
        }

        string jsonResult = null;

        // Every branch reaches this point, so the response body is always this single JSON object.
        jsonResult = WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData);
        Response.Write(jsonResult);
    }

    /// <summary>
    /// Get job detail
    /// </summary>
    /// <returns>job detail</returns>
    private JobDetail[] GetJobDetail()
    {
        JobDetail[] jobDetailArray = null;
        IJobLogManager jobLogManager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;

        //Get latest job time
        object latestJobTime = Session["jobmessagelastdatetime"];
        // The current time is stored before querying, so the next poll starts from this request.
        // On the first poll of a session no DateTime is stored yet, so nothing is queried and null
        // is returned. For example, polls at 10:00:00 and 10:00:05 make the second poll pass
        // 10:00:00 to the query.
        Session["jobmessagelastdatetime"] = DateTime.UtcNow;

        if (latestJobTime is DateTime)
        {
            DateTime lastDateTime = (DateTime)latestJobTime;
            jobDetailArray = jobLogManager.EnumerateJobDetailLastUpdate(lastDateTime);
        }
        return jobDetailArray;
    }

    /// <summary>
    /// Update message action
    /// </summary>
    /// <param name="jobDetailArray">job detail array</param>
    private void UpdateMessageAction(JobDetail[] jobDetailArray)
    {
        List<Hashtable> jobMessageList = new List<Hashtable>();
        if (jobDetailArray != null)
        {
            // Sorts in place by occurred date, so the messages reach the client in that order.
            Array.Sort(jobDetailArray, SSCComparison.CompareJobDetailByOccurredDate);

            foreach (JobDetail jobDetail in jobDetailArray)
            {
                Hashtable jobObj1 = new Hashtable();
                jobObj1.Add("message", jobDetail.Message);
                jobObj1.Add("jobnumber", jobDetail.JobNumber);
                // SpecifyKind marks the date as UTC without shifting its value.
                jobObj1.Add("updatedate", DateTime.SpecifyKind(jobDetail.JobUpdateDate, DateTimeKind.Utc));
                jobObj1.Add("situation", jobDetail.Situation);
                jobObj1.Add("source", jobDetail.TargetInformation);
                jobMessageList.Add(jobObj1);
            }
        }
        // Added even for a null array, so the jobmessage key is always present.
        this.serializerData.Add("jobmessage", jobMessageList.ToArray());
    }

    /// <summary>
    /// CreateDashboardContent
    /// </summary>
    private void CreateDashboardContent()
    {
        // Adds four keys, so calling this twice in one request would throw on a duplicate key.
        MachineDetailCollection machineDetailCol = this.GetMachineDetailCollection();
        Manager[] troubleManagerArray = this.GetTroubleManager();
        JobDetail[] jobDetaiArray = this.GetJobDetailArray();

        SSCTableView jobListView = CreateJobListTableView(jobDetaiArray, new JobListTableModel(6));
        SSCTableView machineListView = this.CreateMachineListTable(machineDetailCol);
        SSCTableView troubleManagerView = this.CreateTroubleManagerListTable(troubleManagerArray);


        this.serializerData.Add("machinelist", machineListView);
        this.serializerData.Add("troublemanagerlist", troubleManagerView);
        this.serializerData.Add("joblist", jobListView);
        this.serializerData.Add("updateTime", DateTime.UtcNow);
    }

    /// <summary>
    /// Get machine detail collection
    /// </summary>
    /// <returns>Machine detail collection</returns>
    private MachineDetailCollection GetMachineDetailCollection()
    {
        MachineDetailCollection machineDetailCol = null;

        // Searches with the fixed text "Error Warning" over all machines, not only running ones.
        string searchWord = "Error Warning";
        bool isRunnningMachineOnly = false;

        IMachineManager machineManger = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        machineDetailCol = machineManger.Search(searchWord, isRunnningMachineOnly);
        return machineDetailCol;
    }


    /// <summary>
    /// Create Machine List Table
    /// </summary>
    /// <param name="machineDetailCol">machine detail collection</param>
    /// <returns>Table View</returns>
    private SSCTableView CreateMachineListTable(MachineDetailCollection machineDetailCol)
    {
        int defaultMaxFailureCount = CustomConfigManager.Instance.GetIntValue("Monitor", "Dashboard.DefaultMaxFailureResourceCount", 100);

        SSCTableView tableView = null;
        tableView = new SSCTableView();
        SearchResultMachineListTableModel machinelisttablemodel = new SearchResultMachineListTableModel(7);

        // Sorting by name happens before the cut, so the kept rows are the first by name. For
        // example, with 150 matches and a limit of 100, the first 100 names are kept; with 80
        // matches, all 80 are kept.
        machineDetailCol.Sort(SSCComparison.CompareMachineDetailByMachineName);
        if (machineDetailCol != null && machineDetailCol.Count > defaultMaxFailureCount)
        {
            //resized by maxfailurecount
            List<MachineDetail> resizedMachineDetailCol = machineDetailCol.GetRange(0, defaultMaxFailureCount);
            machinelisttablemodel.SetObjects(resizedMachineDetailCol.ToArray());
        }
        else
        {
            machinelisttablemodel.SetObjects(machineDetailCol.ToArray());
        }
        tableView = SSCUtility.CreateSSCTableView(machinelisttablemodel);
        return tableView;
    }

    /// <summary>
    /// GetJobDetailArray
    /// </summary>
    /// <returns>Job Detail array</returns>
    private JobDetail[] GetJobDetailArray()
    {
        JobDetail[] jobDetaiArray = null;
        IJobLogManager jobLogManager = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;
        // Passes -1 through when the day limit is not configured.
        int maxDays = CustomConfigManager.Instance.GetIntValue("Monitor", "JobHistory.JobList.DefaultJobDays", -1);

        //Search dashboard job
        Dictionary<string, string> searchFilter = new Dictionary<string, string>();
        searchFilter.Add("Dashboard", "true");
        // Lists only jobs matching the Dashboard filter; Guid.Empty and DateTime.MaxValue fill the
        // other search arguments.
        jobDetaiArray = jobLogManager.EnumerateJobDetail(Guid.Empty, DateTime.MaxValue, maxDays, searchFilter);


        // Sorted in place by accept date, so the parent rows follow that order.
        Array.Sort(jobDetaiArray, SSCComparison.CompareJobDetailByAcceptDate);

        return jobDetaiArray;
    }

    /// <summary>
    /// Ceate Job List TableView
    /// </summary>
    /// <param name="jobArray">job array</param>
    /// <param name="jobListTableModel">the table's model, of six columns (the job history's links its numbers)</param>
    internal static SSCTableView CreateJobListTableView(JobDetail[] jobArray, JobListTableModel jobListTableModel)
    {
        // Each job becomes a parent row through the model's AddRow, and the job's non-null event
        // actions become six-cell child rows. A null array gives an empty table.
        SSCTableView tableView = null;
       //Create tableview
        tableView = new SSCTableView();
        if (jobArray != null)
        {
            foreach (JobDetail job in jobArray)
            {
                //Add action progress...
                EventActionCollection eventActionList = job.EventActionList;
                List<SSCTableRow> rowList = new List<SSCTableRow>();
                if (eventActionList != null)
                {
                    for (int i = 0, j = eventActionList.Count; i < j; i++)
                    {
                        if (eventActionList[i] != null)
                        {
                            SSCTableRow row = new SSCTableRow(6);
                            SSCTableCell[] cells = new SSCTableCell[6];
                            cells[0] = SSCTableCell.CreateTextCell(eventActionList[i].JobNumber);
                            cells[1] = SSCTableCell.CreateDateTimeCell(eventActionList[i].StartDate);
                            cells[2] = SSCTableCell.CreateTextCell(JobLogUtility.GetGlobalizedActionStatus(eventActionList[i]));
                            //the action job machine col is no data
                            cells[3] = SSCTableCell.CreateTextCell("");
                            cells[4] = SSCTableCell.CreateTextCell(JobLogUtility.GetSummaryText(eventActionList[i]));
                            // Column 5 shows the end date once an action has failed or succeeded,
                            // and a progress bar of ProgressRate out of 100 while it is in
                            // process. Any other status gets blank text.
                            if (EventActionStatus.Failure.Equals(eventActionList[i].ActionStatus) ||
                                EventActionStatus.Success.Equals(eventActionList[i].ActionStatus)
                            )
                            {
                                cells[5] = SSCTableCell.CreateDateTimeCell(eventActionList[i].EndDate);
                            }
                            else if (EventActionStatus.InProcess.Equals(eventActionList[i].ActionStatus))
                            {
                                cells[5] = SSCTableCell.CreateProgressCell(eventActionList[i].ProgressRate, 100);
                            }
                            else
                            {
                                cells[5] = SSCTableCell.CreateTextCell("");
                            }

                            row.cells = cells;
                            // Child rows are keyed by the action's job number and show no
                            // checkbox.
                            row.rowId = eventActionList[i].JobNumber;
                            row.showCheckbox = false;
                            rowList.Add(row);
                        }
                    }
                }
                jobListTableModel.AddRow(job, job.JobNumber, false, rowList.ToArray());
            }
        }
        tableView = SSCUtility.CreateSSCTableView(jobListTableModel);
        return tableView;
    }

    /// <summary>
    /// JobListTableModel
    /// </summary>
    internal class JobListTableModel : SSCTableModel
    {
        public JobListTableModel(int columnCount) : base(columnCount) { }

        /// <summary>
        /// Fills the job's own row in the order number, accept date, situation, target, message.
        /// Column 5, any other column, and every cell of a non-JobDetail object stay blank.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = SSCTableCell.CreateTextCell("");

            JobDetail job = obj as JobDetail;

            if (job != null)
            {
                switch (column)
                {
                    case 0:
                        cell = SSCTableCell.CreateTextCell(job.JobNumber);
                        break;
                    case 1:
                        cell = SSCTableCell.CreateDateTimeCell(job.AcceptDate);
                        break;
                    case 2:
                        cell = SSCTableCell.CreateTextCell(job.Situation);
                        break;
                    case 3:
                        cell = SSCTableCell.CreateTextCell(job.TargetInformation);
                        break;
                    case 4:
                        cell = SSCTableCell.CreateTextCell(job.Message);
                        break;
                    case 5:
                        break;
                    default:
                        break;
                }
            }
            return cell;
        }
    }

    /// <summary>
    /// JobCancel Action
    /// </summary>
    private void JobCancelAction()
    {
        string jobIdString = this.Request["jobidstring"];
        // Ids arrive comma-separated, and empty pieces are skipped. For example, "12,,15," cancels
        // 12 and 15.
        string[] jobIdArray = jobIdString.Split(',');

        IJobLogManager jobLogMgr = SSCUtility.GetManagerByType(typeof(IJobLogManager).Name) as IJobLogManager;

        if (jobIdArray != null)
        {
            foreach (string jobId in jobIdArray)
            {
                if (!string.IsNullOrEmpty(jobId))
                {
                    // An exception here leaves the loop, so the later ids are not cancelled. After
                    // the loop, the tables are rebuilt to show the state after the cancels.
                    jobLogMgr.CancelJob(jobId);
                }
            }
        }

        //Create dashboard content after cancel
        this.CreateDashboardContent();
    }

    /// <summary>
    /// Get trouble manager
    /// </summary>
    /// <returns>manager array</returns>
    private Manager[] GetTroubleManager()
    {
        ILinkManagerManager linkMgrManger = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        Manager[] troubleManager = linkMgrManger.EnumerateFailureManager();
        return troubleManager;
    }

    /// <summary>
    /// Create trouble manager data
    /// </summary>
    /// <returns>trouble manager data</returns>
    private SSCTableView CreateTroubleManagerListTable(Manager[] troubleManager)
    {
        // Four-column manager model, sorted on column 0 before the view is built.
        ManagerListTableModel managerDataModel = new ManagerListTableModel(4, true);
        managerDataModel.SetObjects(troubleManager);
        managerDataModel.Sort(0, true);
        return SSCUtility.CreateSSCTableView(managerDataModel);
    }
}
