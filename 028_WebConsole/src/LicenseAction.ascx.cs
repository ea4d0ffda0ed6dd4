/*
 * Serves the license screen as JSON. Page_Load first performs the operation named by the "action"
 * request value: show adds a node path, deletelicense removes keys and addlicense registers keys.
 * It then asks the ILicenseManager for a summary and the full license list, turns both into table
 * views through the nested table models, and writes one JSON object to the response. Listing saves
 * the base license key in session under "License_BaseKey", and DeleteLicense reads it back on a
 * later request, so a delete depends on an earlier listing. An empty license file ends the request
 * early with only an isemptyfile flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor.Model;
using log4net;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using AccountType = ZenvoNor.UserAccountType;

/// <summary>
///  CN:License画面Actionコントローラ　
///  JP:License画面Actionコントローラ　
/// </summary>
public partial class Control_Action_LicenseAction : SSCPage
{
	/// <summary>
	/// Shared by all requests; the logger is named with the short class name, not the full type
	/// name.
	/// </summary>
	private static ILog logger = LogManager.GetLogger(typeof(Control_Action_LicenseAction).Name);
	protected void Page_Load(object sender, EventArgs e)
    {
        AccountType accountType = LoginManager.UserAccountType;

        // Collects every result of this request; each key becomes a field of the single JSON
        // object written at the end.
        Hashtable serializerData = new Hashtable();
        // Without an action, or with an unrecognised one, the request only lists licenses.
        if (Request["action"] != null)
        {
            switch (Request["action"])
            {
                case "show":
                    // The node path is derived from the "id" request value; the license tables are
                    // still added below.
                    serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    break;
                case "deletelicense":
                    // Runs before the tables are built, so the listing returned by this request is
                    // read after the deletion; an exception here leaves Page_Load without writing
                    // any JSON.
                    DeleteLicense();
                    break;
                case "addlicense":
                    // AddLicense reports an empty upload by adding the isemptyfile key to the same
                    // table it is given.
                    AddLicense(serializerData);
                    //we should return to client immediately if the file is empty
                    if (serializerData.ContainsKey("isemptyfile"))
                    {
                        // The response holds only the isemptyfile flag; no license tables are
                        // built for it.
                        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                        return;
                    }
                    break;
            }
        }
        // The manager is looked up by the interface's simple type name; the as cast gives null if
        // the object found does not implement ILicenseManager.
        ILicenseManager licenseManager = SSCUtility.GetManagerByType(typeof(ILicenseManager).Name) as ILicenseManager;

        // The summary feeds the edition, media and managed-number tables. It is read outside the
        // try block, so its failures are not turned into the disoperable flag.
        ZenvoNor.Model.License licenseSummaryInfo = licenseManager.GetLicenseSummary();
        serializerData.Add("editioninfotable", InitEditionInfoTable(licenseSummaryInfo));
        // Edition is tested as a bit set, and each test needs all bits of that edition value. When
        // either Vpcc edition matches, isVpcc is true and the media table is left out; otherwise
        // the media table is added with isVpcc false.
        if ((licenseSummaryInfo.Edition & ZenvoNor.EditionLicense.VpccStarter) == ZenvoNor.EditionLicense.VpccStarter || (licenseSummaryInfo.Edition & ZenvoNor.EditionLicense.VpccStandard) == ZenvoNor.EditionLicense.VpccStandard)
        {
            serializerData.Add("isVpcc", true);
        }
        else
        {
            serializerData.Add("mediainfotable", InitMediaInfoTable(licenseSummaryInfo));
            serializerData.Add("isVpcc", false);
        }
        serializerData.Add("managenumbertable", InitManageNumberListTable(licenseSummaryInfo));
        // Any exception while enumerating licenses or building their rows drops the whole detail
        // table and sets disoperable instead; the summary tables already added are still returned.
        try
        {
            ZenvoNor.Model.License[] license = licenseManager.EnumerateLicense();

            List<Hashtable> licenseDetailInfoList = new List<Hashtable>();
            // Each license becomes rows of key, option label, type name, version, managed count
            // and validity: one row per hardware entry, else one per OS entry, else a single row.
            // Hardware info wins when both are present, so a license with two HWInfo entries
            // yields two rows and its OSInfo is ignored.
            foreach (ZenvoNor.Model.License detailLicense in license)
            {
                // A license whose Option includes the Base bit is labelled with the localized base
                // text, extended with its OptionName when one is set.
                if ((detailLicense.Option & ZenvoNor.OptionLicenses.Base) == ZenvoNor.OptionLicenses.Base)
                {
                    // DeleteLicense reads this session entry to refuse deleting the base license
                    // together with other keys.
                    SSCUtility.SaveDetailViewDataToSession("License_BaseKey", detailLicense.Key);

                    string optionName = (string)GetLocalResourceObject("Text_OptionLicenses_Base");
                    if (!string.IsNullOrEmpty(detailLicense.OptionName))
                    {
                        // The separator resource is a format string that takes the base label and
                        // the option name as its two arguments.
                        optionName = string.Format((string)GetLocalResourceObject("Text_LicenseOption_Seperator"), optionName, detailLicense.OptionName);
                    }

                    if ((detailLicense.HWInfo != null) && (detailLicense.HWInfo.Count > 0))
                    {
                        foreach (ZenvoNor.Model.LicenseHW hardwareLicense in detailLicense.HWInfo.Values)
                        {
                            // An Unknown hardware type gets blank type and managed columns instead
                            // of a name and count.
                            if (hardwareLicense.HWType == ZenvoNor.HardwareLicense.Unknown)
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                               optionName,
                                               "",
                                               detailLicense.Version,
                                               "",
                                               detailLicense.IsValid));
                            }
                            else
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                optionName,
                                                                SSCUtility.GetHardwareLicense(hardwareLicense.HWType),
                                                                detailLicense.Version,
                                                                hardwareLicense.Managed.ToString(),
                                                                detailLicense.IsValid));
                            }
                        }
                    }
                    else if ((detailLicense.OSInfo != null) && (detailLicense.OSInfo.Count > 0))
                    {
                        foreach (ZenvoNor.Model.LicenseOS operatingSystemLicense in detailLicense.OSInfo.Values)
                        {
                            // An OS type of None is shown the same way, with blank type and
                            // managed columns.
                            if (operatingSystemLicense.OSType == ZenvoNor.OperatingSystemType.None)
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                               optionName,
                                                               "",
                                                               detailLicense.Version,
                                                               "",
                                                               detailLicense.IsValid));
                            }
                            else
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                optionName,
                                                                SSCUtility.GetLicenseStringOperatingSystemType(operatingSystemLicense.OSType),
                                                                detailLicense.Version,
                                                                operatingSystemLicense.Managed.ToString(),
                                                                detailLicense.IsValid));
                            }
                        }
                    }
                    else
                    {
                        licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                       optionName,
                                                       "",
                                                       detailLicense.Version,
                                                       "",
                                                       detailLicense.IsValid));
                    }
                }
                else if (detailLicense.Option == ZenvoNor.OptionLicenses.Unknown)
                {
                    if ((detailLicense.HWInfo != null) && (detailLicense.HWInfo.Count > 0))
                    {
                        foreach (ZenvoNor.Model.LicenseHW hardwareLicense in detailLicense.HWInfo.Values)
                        {
                            licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                     "",
                                                     SSCUtility.GetHardwareLicense(hardwareLicense.HWType),
                                                     detailLicense.Version,
                                                     hardwareLicense.Managed.ToString(),
                                                     detailLicense.IsValid));
                        }
                    }
                    else if ((detailLicense.OSInfo != null) && (detailLicense.OSInfo.Count > 0))
                    {
                        foreach (ZenvoNor.Model.LicenseOS operatingSystemLicense in detailLicense.OSInfo.Values)
                        {
                            licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                     "",
                                                     SSCUtility.GetLicenseStringOperatingSystemType(operatingSystemLicense.OSType),
                                                     detailLicense.Version,
                                                     operatingSystemLicense.Managed.ToString(),
                                                     detailLicense.IsValid));
                        }
                    }
                    else
                    {
                        licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                     "",
                                                     "",
                                                     detailLicense.Version,
                                                     "",
                                                     detailLicense.IsValid));
                    }
                }
                else
                {
                    // Any other option is labelled with its own OptionName, without the base text;
                    // Unknown hardware and None OS types again get blank columns.
                    if ((detailLicense.HWInfo != null) && (detailLicense.HWInfo.Count > 0))
                    {
                        foreach (ZenvoNor.Model.LicenseHW hardwareLicense in detailLicense.HWInfo.Values)
                        {
                            if (hardwareLicense.HWType == ZenvoNor.HardwareLicense.Unknown)
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                detailLicense.OptionName,
                                                                "",
                                                                detailLicense.Version,
                                                                "",
                                                                detailLicense.IsValid));
                            }
                            else
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                detailLicense.OptionName,
                                                                SSCUtility.GetHardwareLicense(hardwareLicense.HWType),
                                                                detailLicense.Version,
                                                                hardwareLicense.Managed.ToString(),
                                                                detailLicense.IsValid));
                            }
                        }
                    }
                    else if ((detailLicense.OSInfo != null) && (detailLicense.OSInfo.Count > 0))
                    {
                        foreach (ZenvoNor.Model.LicenseOS operatingSystemLicense in detailLicense.OSInfo.Values)
                        {
                            if (operatingSystemLicense.OSType == ZenvoNor.OperatingSystemType.None)
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                detailLicense.OptionName,
                                                                "",
                                                                detailLicense.Version,
                                                                "",
                                                                detailLicense.IsValid));
                            }
                            else
                            {
                                licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                detailLicense.OptionName,
                                                                SSCUtility.GetLicenseStringOperatingSystemType(operatingSystemLicense.OSType),
                                                                detailLicense.Version,
                                                                operatingSystemLicense.Managed.ToString(),
                                                                detailLicense.IsValid));
                            }
                        }
                    }
                    else
                    {
                        licenseDetailInfoList.Add(CreateLicenseHashtable(detailLicense.Key,
                                                                detailLicense.OptionName,
                                                                "",
                                                                detailLicense.Version,
                                                                "",
                                                                detailLicense.IsValid));
                    }
                }
            }
            // Reached only if the whole loop finishes, so the detail table is never partial.
            serializerData.Add("licensedetailinfolisttable", InitLicenseDetailInfoTable(licenseDetailInfoList));
        }
        catch (Exception)
        {
            // The flag is the string "true", not a boolean.
            serializerData.Add("disoperable", "true");
        }

        // One write serves both the plain listing and the action results; the early empty-file
        // return is the only other response.
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>
    /// Builds one detail row, keyed by the names that LicenseDetailInfoTableModel and
    /// SetLicenseDetailRowId read. The osType and osManaged parameters also carry the hardware name
    /// and count. IsValid is stored as "TRUE" or "FALSE": bool gives "True" or "False", which is
    /// then upper-cased.
    /// </summary>
    private Hashtable CreateLicenseHashtable(string key, string option, string osType, string Version, string osManaged, bool isValid)
    {
        return new Hashtable()
        {            
            {"Key",key },
            {"Option", option},
            {"OSType",osType },            
            {"Version",Version },
            {"OSManaged",osManaged },
            {"IsValid",isValid.ToString().ToUpper() }
        };
    }
    /// <summary>
    ///　License削除 
    /// </summary>
    private void DeleteLicense()
    {
        //checks that 1.selected keys doesn't contains a base key  2. more than 1 keys are specified
        string baseKey = SSCUtility.GetDetailViewDataFromSession("License_BaseKey") as string;
        // The selection is split into keys, but the base-key check below works on the raw request
        // string.
        string[] keys = SSCUtility.StringSplit(Request["selected"]);
        // Contains is a substring test on the unsplit value, and the check only fires when the
        // split gives more than one entry. For example, the base key plus one other key is
        // rejected, while the base key alone goes on to deletion.
        if (Request["selected"].Contains(baseKey) && keys.Length > 1)
        {
            logger.Error("The seleted keys to be deleted contains base license.");
            // The message is formatted with the base key; the exception leaves Page_Load before
            // any JSON is written.
            throw new SSCWebException(string.Format((string)GetLocalResourceObject("Message_DeleteBaseLicense"), baseKey));
        }

        ILicenseManager licenseManager = SSCUtility.GetManagerByType(typeof(ILicenseManager).Name) as ILicenseManager;
        foreach (string key in keys)
        {
            // Empty entries from the split are skipped instead of being sent to the manager.
            if (string.IsNullOrEmpty(key))
                continue;
            // Keys are deleted one call at a time in request order. If a call throws, the keys
            // before it are already deleted and the rest are not attempted.
            licenseManager.DeleteLicense(key);
        }
    }

    /// <summary>
    /// License登録  
    /// </summary>
    /// <param name="serializerData"></param>
    private void AddLicense(Hashtable serializerData)
    {        
        string key = Request["licensekey"];
        ILicenseManager licenseManager = (SSCUtility.GetManagerByType(typeof(ILicenseManager).Name) as ILicenseManager);
        //We should emphasize that only one of the two will take effect
        if (!string.IsNullOrEmpty(key))
        {
            // A non-empty licensekey takes precedence; filecontents is not read at all in that
            // case.
            licenseManager.AddLicense(key);
        }

        else
        {
            // Only CRLF separates keys: A\r\nB\r\n\r\n gives the two keys A and B because empty
            // entries are removed, while lines ending in a bare LF stay in one entry.
            string[] SplitSeparator ={ "\r\n" };
            string[] keys = Request["filecontents"].Split(SplitSeparator, StringSplitOptions.RemoveEmptyEntries);
            //check if the file contents are empty
            if (keys.Length == 0)
            {
                serializerData.Add("isemptyfile", true);
                return;
            }

            // All keys from the file go to the manager in a single call.
            licenseManager.AddLicenseKeys(keys);
            
        }
    }
    /// <summary>
    /// Wraps a one-row table showing the version of the summary license.
    /// </summary>
    private SSCObjectTableView InitMediaInfoTable(ZenvoNor.Model.License license)
    {
        MediaInfoTableModel tableModel = new MediaInfoTableModel();
        tableModel.SetObject(license);
        return new SSCObjectTableView()
        {
            tableModel = tableModel
        };
    }

    /// <summary>
    /// Wraps a three-row table of edition name, option name and expiry limit for the summary
    /// license; the model keeps a reference to this page.
    /// </summary>
    private SSCObjectTableView InitEditionInfoTable(ZenvoNor.Model.License license)
    {
        EditionInfoTableModel tableModel = new EditionInfoTableModel(this);
        tableModel.SetObject(license);
        return new SSCObjectTableView()
        {
            tableModel = tableModel
        };
    }
    /// <summary>
    /// Builds the managed-number table from the summary's OS and hardware entries, and a null
    /// dictionary contributes no rows. The model has three columns: type name, managed count and
    /// used count.
    /// </summary>
    private SSCTableView InitManageNumberListTable(ZenvoNor.Model.License license)
    {
        Dictionary<ZenvoNor.OperatingSystemType, ZenvoNor.Model.LicenseOS> licenseOsDictionary = license.OSInfo;
        List<ZenvoNor.Model.LicenseOS> licenseOsList = new List<LicenseOS>();

        if ((licenseOsDictionary != null) && (licenseOsDictionary.Values != null))
        {
            foreach (ZenvoNor.Model.LicenseOS license1 in licenseOsDictionary.Values)
            {
                licenseOsList.Add(license1);
            }

        }
        Dictionary<ZenvoNor.HardwareLicense, ZenvoNor.Model.LicenseHW> licenseHwDictionary = license.HWInfo;
        List<ZenvoNor.Model.LicenseHW> licenseHwList = new List<LicenseHW>();
        if ((licenseHwDictionary != null) && (licenseHwDictionary.Values != null))
        {
            foreach (ZenvoNor.Model.LicenseHW license1 in licenseHwDictionary.Values)
            {
                licenseHwList.Add(license1);
            }
        }
        SSCTableView sscTableView = new SSCTableView();
        ManageNumberListTableModel tableModel = new ManageNumberListTableModel(3);
        // OS entries are passed first and hardware entries second, in two separate SetObjects
        // calls.
        tableModel.SetObjects(licenseOsList.ToArray());
        tableModel.SetObjects(licenseHwList.ToArray());
        sscTableView = SSCUtility.CreateSSCTableView(tableModel);
        return sscTableView;
    }

    /// <summary>
    /// The six columns match the six keys of each row table; the row ids are the license keys, in
    /// the same order as the rows.
    /// </summary>
    private SSCTableView InitLicenseDetailInfoTable(List<Hashtable> licenseDetailList)
    {
        SSCTableView sscTableView = new SSCTableView();
        LicenseDetailInfoTableModel tableModel = new LicenseDetailInfoTableModel(6);
        tableModel.SetObjects(licenseDetailList.ToArray(), SetLicenseDetailRowId(licenseDetailList));
        sscTableView = SSCUtility.CreateSSCTableView(tableModel);
        return sscTableView;
    }

    /// <summary>
    /// Produces one id per row in list order, so id i belongs to row i; a license that spans
    /// several rows gives all of them the same id.
    /// </summary>
    private string[] SetLicenseDetailRowId(List<Hashtable> licenseDetailList)
    {
        List<string> rowIdList = new List<string>();
        foreach (Hashtable emailInfo in licenseDetailList)
        {
            rowIdList.Add(emailInfo["Key"].ToString());
        }
        return rowIdList.ToArray();
    }

    private class MediaInfoTableModel : SSCObjectTableModel
    {
        public MediaInfoTableModel()
        {
        }

        /// <summary>
        /// Returns a single labelled row holding Version, which is blank when Version is null or
        /// empty; any object that is not a License yields null.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is ZenvoNor.Model.License)
            {
                ZenvoNor.Model.License licenseObj = obj as ZenvoNor.Model.License;
                string version = "";
                if (licenseObj.Version != null && licenseObj.Version.Length > 0)
                {
                    version = licenseObj.Version.ToString();
                }

                SSCTableRow row3 = SSCTableRow.CreatTextRow(Resources.Messages.Text_Version, version);
                SSCTableRow[] rows = new SSCTableRow[] { row3 };

                return rows;
            }

            return null;
        }
    }

    private class EditionInfoTableModel : SSCObjectTableModel
    {
        private SSCPage page;//for gettext

        public EditionInfoTableModel(SSCPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// Builds rows for edition, option and expiry limit in that order; any object that is not a
        /// License yields null.
        /// </summary>
        public override SSCTableRow[] ConvertToRows(object obj)
        {
            if (obj is ZenvoNor.Model.License)
            {
                ZenvoNor.Model.License licenseObj = obj as ZenvoNor.Model.License;
                List<SSCTableCell> cellList = new List<SSCTableCell>();
                SSCTableCell subcell1 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Edition);
                subcell1.width = "50%";
                cellList.Add(subcell1);

                SSCTableCell subcell2 = new SSCTableCell();
                // A null or empty EditionName gives an empty cell rather than no cell, so the row
                // still has two cells.
                if (licenseObj.EditionName == null || licenseObj.EditionName.Length == 0)
                {
                    subcell2 = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    subcell2 = SSCTableCell.CreateTextCell(licenseObj.EditionName);
                }
                subcell2.width = "50%";
                cellList.Add(subcell2);

                // The same cell list serves all three rows; CreateSSCTableRow empties it after each
                // row, so each row holds only its own cells. Only the first two cells get a width.
                SSCTableRow row1 = SSCUtility.CreateSSCTableRow(cellList);

                SSCTableCell subcell3 = SSCTableCell.CreateTextCell(Resources.Messages.Text_Option);
                cellList.Add(subcell3);
                SSCTableCell subcell4 = new SSCTableCell();
                if (licenseObj.OptionName == null || licenseObj.OptionName.Length == 0)
                {
                    subcell4 = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    subcell4 = SSCTableCell.CreateTextCell(licenseObj.OptionName);
                }

                cellList.Add(subcell4);
                SSCTableRow row2 = SSCUtility.CreateSSCTableRow(cellList);

                SSCTableCell subcell5 = SSCTableCell.CreateTextCell(Resources.Messages.Text_LimitTime);
                cellList.Add(subcell5);
                SSCTableCell subcell6 = new SSCTableCell();
                // DateTime.MaxValue marks a license with no limit and shows as a blank cell. Other
                // limits use the yyyy/MM/dd pattern, in which the slash is replaced by the current
                // culture's date separator.
                if (licenseObj.Limit == DateTime.MaxValue)
                {
                    subcell6 = SSCTableCell.CreateTextCell("");
                }
                else
                {
                    subcell6 = SSCTableCell.CreateTextCell(licenseObj.Limit.ToString("yyyy/MM/dd"));
                }

                cellList.Add(subcell6);
                SSCTableRow row3 = SSCUtility.CreateSSCTableRow(cellList);

                SSCTableRow[] rows = new SSCTableRow[] { row1, row2, row3 };

                return rows;
            }

            return null;
        }
    }

    private class ManageNumberListTableModel : SSCTableModel
    {
        public ManageNumberListTableModel(int columnCount) : base(columnCount) { }

        /// <summary>
        /// Makes one cell for an OS or hardware entry. Column one holds the type name, sorted by
        /// its text. Columns two and three hold the managed and used counts as number cells, with
        /// the integer itself as sort value rather than its text. Any other column gives an empty
        /// new cell, and any other object type gives null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            if (obj is ZenvoNor.Model.LicenseOS)
            {
                ZenvoNor.Model.LicenseOS licenseOsObj = obj as ZenvoNor.Model.LicenseOS;
                switch (column)
                {
                    case (int)Columns.columnOne:
                        cell = SSCTableCell.CreateTextCell(SSCUtility.GetLicenseStringOperatingSystemType(licenseOsObj.OSType));
                        cell.SetSortValue(cell.text);
                        break;
                    case (int)Columns.columnTwo:
                        int managedTwo = licenseOsObj.Managed;
                        cell = SSCTableCell.CreateNumberCell(managedTwo.ToString());
                        cell.SetSortValue(licenseOsObj.Managed);
                        break;
                    case (int)Columns.columnThree:
                        int used = licenseOsObj.Used;
                        cell = SSCTableCell.CreateNumberCell(used.ToString());
                        cell.SetSortValue(licenseOsObj.Used);
                        break;
                }
                return cell;
            }
            if (obj is ZenvoNor.Model.LicenseHW)
            {
                ZenvoNor.Model.LicenseHW licenseHwObj = obj as ZenvoNor.Model.LicenseHW;
                switch (column)
                {
                    case (int)Columns.columnOne:
                        cell = SSCTableCell.CreateTextCell(SSCUtility.GetHardwareLicense(licenseHwObj.HWType));
                        cell.SetSortValue(cell.text);
                        break;
                    case (int)Columns.columnTwo:

                        int managedTwo = licenseHwObj.Managed;
                        cell = SSCTableCell.CreateNumberCell(managedTwo.ToString());
                        cell.SetSortValue(licenseHwObj.Managed);
                        break;
                    case (int)Columns.columnThree:
                        cell = SSCTableCell.CreateNumberCell(licenseHwObj.Used.ToString());
                        cell.SetSortValue(licenseHwObj.Used);
                        break;
                }
                return cell;
            }
            return null;
        }
    }

    private class LicenseDetailInfoTableModel : SSCTableModel
    {
        public LicenseDetailInfoTableModel(int columnCount) : base(columnCount) { }

        /// <summary>
        /// Reads the row tables built by CreateLicenseHashtable. The key and IsValid columns get no
        /// sort value. The other four sort by their cell text, so version and managed count keep
        /// their string form, and managed counts are blank for Unknown or None types. Objects that
        /// are not a Hashtable yield null.
        /// </summary>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell tableCell = new SSCTableCell();
            if (obj is Hashtable)
            {
                Hashtable licenseDetailOs = obj as Hashtable;
                switch (column)
                {
                    case (int)Columns.columnOne:
                        tableCell = SSCTableCell.CreateTextCell(licenseDetailOs["Key"].ToString());
                        break;
                    case (int)Columns.columnTwo:
                        tableCell = SSCTableCell.CreateTextCell(licenseDetailOs["Option"].ToString());
                        tableCell.SetSortValue(tableCell.text);
                        break;
                    case (int)Columns.columnThree:
                        tableCell = SSCTableCell.CreateTextCell(licenseDetailOs["OSType"].ToString());
                        tableCell.SetSortValue(tableCell.text);
                        break;
                    case (int)Columns.columnFour:
                        tableCell = SSCTableCell.CreateNumberCell(licenseDetailOs["Version"].ToString());
                        tableCell.SetSortValue(tableCell.text);
                        break;
                    case (int)Columns.columnFive:
                        tableCell = SSCTableCell.CreateNumberCell(licenseDetailOs["OSManaged"].ToString());
                        tableCell.SetSortValue(tableCell.text);
                        break;
                    case (int)Columns.columnSix:
                        tableCell = SSCTableCell.CreateTextCell(licenseDetailOs["IsValid"].ToString());
                        break;
                }
                return tableCell;
            }
            return null;
        }
    }
}
