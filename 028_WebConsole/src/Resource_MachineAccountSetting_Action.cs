/*
 * Answers requests from the machine account settings page: the "action" parameter picks whether to
 * describe an account for display, update it, create it, confirm its protocol status, or list the
 * protocols that can be added, and the result goes into a Hashtable written as JSON. Accounts are
 * always found by the parent machine id and the connect type taken from "accountTypeComboBox". Add
 * and edit read the chosen protocols from three comma-separated request lists that line up by
 * position. Edit and confirm send an UpdateMachineAccountSpec whose protocol list pairs each
 * Protocol with a flag. Two nested table models turn Protocol objects into cells, using "--" as
 * the placeholder.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using System.Web.Util;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

public class Resource_MachineAccountSetting_Action : SSCPage
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Resource_MachineAccountSetting_Action).Name);

    /// <summary>
    /// Placeholder in both directions: cells show it for port 0 and for monitoring on non-IPMI
    /// protocols, and getAddProtocols reads it back as port 0 and monitoring off.
    /// </summary>
    private static string TOKEN = "--";

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Only "show" and "getAddProtocol" put entries into the hashtable, so "edit", "add", "confirm"
    /// and unknown actions write the JSON of an empty table after doing their work.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable hashtable = new Hashtable();
        // Parsed once here and passed to the handlers; helpers called further down parse
        // "machineid" again from the request themselves.
        Guid machineId = SSCUtility.StringToGuid(Request["machineid"]);
        switch (Request["action"])
        {
            case "show":
                // show machineaccout page
                showMachineAccout(machineId, hashtable);
                break;
            case "edit":
                // edit machineaccout
                editMachineAccout(machineId);
                break;
            case "add":
                // add machineaccout
                addMachineAccout(machineId);
                break;
            case "confirm":
                // confirm machineaccout's status
                confirmMachineAccoutStatus(machineId);
                break;
            case "getAddProtocol":
                //getaddprotocolinfortable
                hashtable.Add("addprotocolinfortable", InitAddProtocolInfoTable());
                break;
            default:
                // do nothing
                break;
        }
        // serialized data 
        Response.Write(JsonSerializer.GetInstance().ToJson(hashtable));
    }

    /// <summary>
    /// get machine account info and create machine account table info
    /// </summary>
    /// <param name="machineId">account's parent machine's id</param>
    /// <param name="serializerData">account info '</param>
    private void showMachineAccout(Guid machineId, Hashtable serializerData)
    {
        // Node path, mode and account-type combo are added first; the physical machine entries are
        // added last, after the account branch.
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["machineid"]));
        // "add" builds an empty form; any other value loads the existing account, and only "edit"
        // gives an editable protocol table, while every other value renders it in "confirm"
        // (read-only) mode.
        string type = Request["type"];
        serializerData.Add("action", type);
        MachineAccount account;

        if ("add".Equals(type))
        {
            // When the machine already has an account the combo preselects the other connect type
            // and is disabled: an existing "IB" preselects OOB, and any other non-empty value
            // preselects IB. With no existing account OOB is preselected and the combo stays
            // enabled.
            if (!string.IsNullOrEmpty(Request["existedAccount"]))
            {
                if (Request["existedAccount"] == "IB")
                {
                    serializerData.Add("accounttype", CreateAccountTypeComboBox(ZenvoNor.ConnectType.OOB));
                }
                else
                {
                    serializerData.Add("accounttype", CreateAccountTypeComboBox(ZenvoNor.ConnectType.IB));
                }

                serializerData.Add("disableAccountTypeCombobox", "true");
            }
            else
            {
                serializerData.Add("accounttype", CreateAccountTypeComboBox(ZenvoNor.ConnectType.OOB));
                serializerData.Add("disableAccountTypeCombobox", "false");
            }
            // With null protocols the table has no rows; "add" is not "confirm", so port cells of
            // any later rows would be editable.
            serializerData.Add("protocolinfortable", InitProtocolInfoTable(null, "add"));

        }
        else
        {
            // If no account of this type exists, only nodepath, action and the physical machine
            // fields are returned.
            account = getMachineAccount(machineId, MachineUtility.getMachineAccoutType(Request["accountTypeComboBox"]));
            if (account != null)
            {
                serializerData.Add("accounttype", CreateAccountTypeComboBox(account.Type));
                serializerData.Add("username", account.UserName);
                // The stored password is never sent; the form only gets a mask.
                serializerData.Add("password", "****");
                serializerData.Add("hostname", account.Hostname);

                // get account info and set protocol info table

                if ("edit".Equals(type))
                {
                    serializerData.Add("protocolinfortable", InitProtocolInfoTable(account.Protocols, "edit"));
                }
                else
                {
                    serializerData.Add("protocolinfortable", InitProtocolInfoTable(account.Protocols, "confirm"));
                }

            }
        }

        // Get Physical Machine information
        IMachineManager machineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        // For a logical machine (its LogicalMachine subtype bit set) the hosting physical
        // machine's name and id are added; "N" formats the id as 32 hex digits with no hyphens.
        Machine targetMachine = machineManager.QueryMachine(machineId);
        Machine physicalMachine = null;
        if ((targetMachine.MachineSubType & MachineSubType.LogicalMachine) == MachineSubType.LogicalMachine)
        {
            physicalMachine = machineManager.GetPhysicalMachine(targetMachine.Identifier);

            if (physicalMachine != null)
            {
                serializerData.Add("physicalmachinename", physicalMachine.Name);

                serializerData.Add("physicalmachineid", physicalMachine.Identifier.ToString("N"));
            }
        }
    }

    /// <summary>
    /// edit machine account 
    /// </summary>
    /// <param name="machineId">account's parentId </param>
    private void editMachineAccout(Guid machineId)
    {
        // Does nothing when the machine has no account of the posted type.
        MachineAccount account = getMachineAccount(machineId, MachineUtility.getMachineAccoutType(
                Request["accountTypeComboBox"]));
        if (account != null)
        {
            account.UserName = Request["username"];
            // A missing password parameter sets Password to null instead of keeping the loaded
            // value; an empty but present value is stored as an empty string.
            if (Request["password"] != null)
            {
                account.Password = Request["password"];
            }
            else
            {
                account.Password = null;
            }
            account.Hostname = Request["hostname"];
            bool isForce = false;
            // Any non-empty "suresuccess" value turns on force; the value itself is not read.
            if (!string.IsNullOrEmpty(Request["suresuccess"]))
            {
                isForce = true;
            }

            UpdateMachineAccountSpec spec = new UpdateMachineAccountSpec();
            spec.MachineId = machineId;
            spec.MachineAccountId = account.Identifier;
            spec.Account = account;
            spec.IsForce = isForce;
            spec.TargetRange = TargetRange.Instracted;
            // The list pairs submitted protocols with false and the account's other protocols with
            // true; see getUpdateProtocolsList.
            spec.ProtocolList = getUpdateProtocolsList();
            IMachineManager machineManager = SSCUtility.GetManagerByType(
                    typeof(IMachineManager).Name) as IMachineManager;
            machineManager.UpdateMachineAccountEx(spec);
        }

    }

    /// <summary>
    /// add machine account
    /// </summary>
    /// <param name="machineId">account's parent machine</param>
    private void addMachineAccout(Guid machineId)
    {
        // Builds a brand-new account from the form fields, with the password taken exactly as
        // posted.
        IMachineManager accountMachineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        MachineAccount account = new MachineAccount();
        account.UserName = Request["username"];
        account.Password = Request["password"];
        account.Hostname = Request["hostname"];
        bool isForce = false;
        if (!string.IsNullOrEmpty(Request["suresuccess"]))
        {
            isForce = true;
        }

        account.Type = MachineUtility.getMachineAccoutType(
                Request["accountTypeComboBox"]);
        // getAddProtocols returns null when no rows were selected, and that null is passed on
        // unchanged.
        accountMachineManager.CreateMachineAccount(machineId, account, TargetRange.Instracted, getAddProtocols(), isForce, false);
    }

    /// <summary>
    /// confirm machineaccoutstatus
    /// </summary>
    /// <param name="machineId">machine id</param>
    private void confirmMachineAccoutStatus(Guid machineId)
    {
        // Only the identifiers and the protocol list matter for this update; does nothing when no
        // account exists.
        MachineAccount account = getMachineAccount(machineId, MachineUtility.getMachineAccoutType(
              Request["accountTypeComboBox"]));

        if (account != null)
        {
            // Blanked so the update carries no new credentials or host name; force is off and
            // every current protocol is paired with false.
            account.UserName = null;
            account.Password = null;
            account.Hostname = null;
            IMachineManager accountMachineManager = SSCUtility.GetManagerByType(
                 typeof(IMachineManager).Name) as IMachineManager;
            UpdateMachineAccountSpec spec = new UpdateMachineAccountSpec();
            spec.MachineAccountId = account.Identifier;
            spec.MachineId = machineId;
            spec.Account = account;
            spec.IsForce = false;
            spec.ProtocolList = getConfirmProtocolsList();
            spec.TargetRange = TargetRange.Instracted;
            accountMachineManager.UpdateMachineAccountEx(spec);
        }
    }

    /// <summary>
    /// get account info by machineId and accountType
    /// </summary>
    /// <param name="machineId">machine id</param>
    /// <param name="accountType">account type</param>
    /// <returns>machine account</returns>
    private MachineAccount getMachineAccount(Guid machineId, ConnectType accountType)
    {
        // Callers treat a null result as "no account of this type on the machine".
        IMachineManager accountMachineManager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
        return accountMachineManager.QueryMachineAccountByParentId(machineId, accountType);
    }

    /// <summary>
    /// create accounttype combobox view
    /// </summary>
    /// <param name="accountType">machine account type</param>
    /// <returns>accounttype combobox</returns>
    private SSCMenu CreateAccountTypeComboBox(ConnectType accountType)
    {
        //createconbotype
        SSCMenu accountTypeComboBox = new SSCMenu();
        // The combo always holds two items, OOB then IB, each using the enum's string as id,
        // action and name; an accountType other than these two leaves neither selected. For
        // example, passing IB marks only the second item.
        accountTypeComboBox.id = "accountTypeComboBox";
        accountTypeComboBox.name = "accountTypeComboBox";

        //createmenuitem
        SSCMenuItem oob = new SSCMenuItem();
        oob.id = SSCUtility.ConvertEnumTypeToString(ConnectType.OOB); ;
        oob.action = SSCUtility.ConvertEnumTypeToString(ConnectType.OOB);
        oob.name = SSCUtility.ConvertEnumTypeToString(ConnectType.OOB);
        //select if current account type OOB
        if (accountType == ConnectType.OOB)
        {
            oob.selected = true;
        }
        accountTypeComboBox.Add(oob);

        //createmenuitem
        SSCMenuItem ib = new SSCMenuItem();
        ib.id = SSCUtility.ConvertEnumTypeToString(ConnectType.IB); ;
        ib.action = SSCUtility.ConvertEnumTypeToString(ConnectType.IB);
        ib.name = SSCUtility.ConvertEnumTypeToString(ConnectType.IB);
        //select if current account type IB
        if (accountType == ConnectType.IB)
        {
            ib.selected = true;
        }
        accountTypeComboBox.Add(ib);

        return accountTypeComboBox;

    }

    /// <summary>
    /// Init Current Protocol Info Table
    /// </summary>
    /// <param name="protocols">machine account's protocol</param>
    /// <returns>protocolinfo table</returns>
    private SSCTableView InitProtocolInfoTable(Protocol[] protocols,string type)
    {
        // set Table
        SSCTableView table = new SSCTableView();

        // Five columns, matching cases 0 to 4 of ProtocolInforTableModel.ConvertToCell; the type
        // string is passed through to decide whether port cells are editable.
        ProtocolInforTableModel model = new ProtocolInforTableModel(this,
                                                                  5,
                                                                  type);
        //set data source of table
        if (protocols != null)
        {
            // Row ids are the protocol type names, which is what the client later sends back in
            // "rowids".
            model.SetObjects(protocols, setProtocolRowId(protocols));
        }

        // Create ssc table with model, sort and paging
        table = SSCUtility.CreateSSCTableView(model);
        return table;
    }

    /// <summary>
    /// init addprotocolinfotable
    /// </summary>
    /// <returns>protocolinfotable</returns>
    private SSCTableView InitAddProtocolInfoTable()
    {
        // set Table
        SSCTableView table = new SSCTableView();

        // init tablemodel
        AddProtocolInforTableModel model = new AddProtocolInforTableModel(3);

        //init Data
        Guid machineId = SSCUtility.StringToGuid(Request["machineid"]);
        // Uses the same machine and connect type parameters as GetAllProtocols, so the rows
        // offered here are the protocols getAddProtocols can match.
        ConnectType conType = MachineUtility.getMachineAccoutType(
                Request["accountTypeComboBox"]);

        IMachineManager machineManager = SSCUtility.GetManagerByType(
              typeof(IMachineManager).Name) as IMachineManager;
        KeyValuePair<Protocol, ProtocolStatus>[] targetProtocols =
            machineManager.EnumerateTargetProtocolByAccount(machineId, conType);

        // Kept parallel to protocols by index: true where the enumerated status is IsDefault, so
        // each row knows whether its protocol is a default one.
        List<Boolean> defaultProtocol = new List<bool>();
        Protocol[] protocols = new Protocol[targetProtocols.Length];
        for (int i = 0; i < targetProtocols.Length; i++)
        {
            if (targetProtocols[i].Value.Equals(ProtocolStatus.IsDefault))
            {
                defaultProtocol.Add(true);
            }
            else
            {
                defaultProtocol.Add(false);
            }
            // The three-column AddProtocolInforTableModel gets the protocols, their row ids, null
            // and the default flags.
            protocols[i] = targetProtocols[i].Key;
        }
        //set data source of table
        if (protocols != null)
        {
            // set rowId if contains
            model.SetObjects(protocols, setProtocolRowId(protocols), null, defaultProtocol.ToArray());
        }

        // Create ssc table with model, sort and paging
        table = SSCUtility.CreateSSCTableView(model);
        return table;
    }

    /// <summary>
    /// get protocol id
    /// </summary>
    /// <param name="protocolList">protocol list</param>
    /// <returns></returns>
    private static string[] setProtocolRowId(Protocol[] protocolList)
    {
        // One id per protocol, in the same order, built from the same enum-to-string conversion
        // that getAddProtocols compares against "rowids".
        string[] rowIds = new string[protocolList.Length];
        if (protocolList != null)
        {
            for (int i = 0; i < protocolList.Length; i++)
            {
                rowIds[i] = SSCUtility.ConvertEnumTypeToString(protocolList[i].AccountProtocol);
            }
        }
        return rowIds;
    }

    /// <summary>
    /// get all protocols
    /// </summary>
    /// <returns>all protocols</returns>
    private Protocol[] GetAllProtocols()
    {
        // get requestparameters
        Guid machineId = SSCUtility.StringToGuid(Request["machineid"]);
        // Same enumeration as InitAddProtocolInfoTable, keeping only the protocols and dropping
        // their status.
        ConnectType conType = MachineUtility.getMachineAccoutType(
                Request["accountTypeComboBox"]);
        IMachineManager machineManager = SSCUtility.GetManagerByType(
            typeof(IMachineManager).Name) as IMachineManager;
        KeyValuePair<Protocol, ProtocolStatus>[] targetProtocols = 
           machineManager.EnumerateTargetProtocolByAccount(machineId,conType);
        Protocol[] protocols = new Protocol[targetProtocols.Length];
        for (int i = 0; i < targetProtocols.Length; i++)
        {
            protocols[i] = targetProtocols[i].Key;
        }
        return protocols;
    }
    /// <summary>
    /// get add protocol info
    /// </summary>
    /// <returns>protocol</returns>
    private Protocol[] getAddProtocols()
    {
        // The protocol list is fetched before "rowids" is checked, so the manager is queried even
        // when the method returns null.
        Protocol[]  allProtocols = GetAllProtocols();

        // return null if no row is selected
        if (string.IsNullOrEmpty(Request["rowids"]))
        {
            return null;
        }

        // The three lists are matched by position. For example, rowids "IPMI", protocolports "--"
        // and protocolMonSettings equal to Text_Enable give the IPMI protocol with PortNo 0 and
        // monitoring on.
        string[] addRowIds = Request["rowids"].Split(',');
        string[] addProtocolPorts = Request["protocolports"].Split(',');
        string[] addMonitors = Request["protocolMonSettings"].Split(',');
        // Same length as "rowids"; an id that matches no enumerated protocol leaves its slot null,
        // which getUpdateProtocolsList skips.
        Protocol[] addProtocols = new Protocol[addRowIds.Length];
        for (int j = 0; j < addRowIds.Length; j++)
        {
            for (int i = 0; i < allProtocols.Length; i++)
            {
                if (SSCUtility.ConvertEnumTypeToString(allProtocols[i].AccountProtocol)
                    == addRowIds[j])
                {
                    // The enumerated Protocol object itself is stored and then changed, not a new
                    // one.
                    addProtocols[j] = allProtocols[i];
                    
                    //get port and set to  addprotocol if port is not null
                    if (TOKEN.Equals(addProtocolPorts[j]))
                    {
                        // ---- set port no to 0
                        addProtocols[j].PortNo = 0;
                    }
                    else if (!string.IsNullOrEmpty(addProtocolPorts[j]))
                    {
                        addProtocols[j].PortNo = Int32.Parse(addProtocolPorts[j]);
                    }

                    //get monitors and set to  addprotocol if monitors is not null
                    if (TOKEN.Equals(addMonitors[j]))
                    {
                        //disable monitoring
                        addProtocols[j].MonitoringEnable = false;
                    }
                    else if (Resources.Messages.Text_Enable.Equals(addMonitors[j]))
                    {
                        //enable monitoring
                        addProtocols[j].MonitoringEnable = true;
                    }
                    else 
                    {
                        //disable monitoring
                        addProtocols[j].MonitoringEnable = false;
                    }
                }
            }
        }
        return addProtocols;
    }

    /// <summary>
    /// get confirmprotocol
    /// </summary>
    /// <returns>confirmprotocols</returns>
    private KeyValuePair<Protocol, bool>[] getConfirmProtocolsList()
    {
        // get request parameters
        Guid machineId = SSCUtility.StringToGuid(Request["machineid"]);
        // Loads the account again from the request, and pairs each of its current protocols with
        // false, one entry per protocol.
        MachineAccount account = getMachineAccount(machineId, MachineUtility.getMachineAccoutType(
                Request["accountTypeComboBox"]));

        Protocol[] protocols = account.Protocols;
        KeyValuePair<Protocol, bool>[] confirmProtocols = new KeyValuePair<Protocol, bool>[protocols.Length];
        for (int i = 0; i < protocols.Length; i++ )
        {
            confirmProtocols[i] = new KeyValuePair<Protocol, bool>(protocols[i], false);
        }

        return confirmProtocols;
    }

    /// <summary>
    /// get update protocols info
    /// </summary>
    /// <returns></returns>
    private KeyValuePair<Protocol, bool>[] getUpdateProtocolsList()
    {
        //get all addProtocols
        Protocol[] addProtocols = null;
        // A null result (no selected rows) becomes an empty array, so the loop below adds nothing
        // and every current protocol is marked true.
        if (getAddProtocols() == null)
        {
            addProtocols = new Protocol[0];
        }
        else
        {
            addProtocols = getAddProtocols();
        }

        // get requestparameters
        Guid machineId = SSCUtility.StringToGuid(Request["machineid"]);
        MachineAccount account = getMachineAccount(machineId,MachineUtility.getMachineAccoutType(
                Request["accountTypeComboBox"]));

        // This array is changed in place: protocols that were submitted are nulled out, so only
        // unsubmitted ones remain for the second loop.
        Protocol[] protocols = account.Protocols;

        ArrayList protocolList = new ArrayList();
        // For example, with an account holding A, B and C and a form submitting A and C, the
        // result is (A,false), (C,false), (B,true).
        for (int i = 0; i < addProtocols.Length; i++)
        {
            if (addProtocols[i] != null)
            {
                protocolList.Add(new KeyValuePair<Protocol, bool>(addProtocols[i], false));
                
                // remove add protocols in old  protocol list
                for (int j = 0; j < protocols.Length; j++)
                {
                    // Stops at the first match, so if the account lists the same protocol type
                    // twice, only the first copy is removed.
                    if (addProtocols[i].AccountProtocol == protocols[j].AccountProtocol)
                    {
                        protocols[j] = null;
                        break;
                    }
                }
            }
        }

        // protocol list is add remove protocol
        for (int i = 0; i < protocols.Length; i++)
        {
            if (protocols[i] != null)
            {
                protocolList.Add(new KeyValuePair<Protocol, bool>(protocols[i], true));
            }
        }
         return (KeyValuePair<Protocol, bool>[])protocolList.ToArray(typeof(KeyValuePair<Protocol, bool>));

    }

    /// <summary>
    /// protocol info table model info
    /// </summary>
    private class ProtocolInforTableModel : SSCTableModel
    {
        //web page
        private SSCPage page=null;

        // table show model, detail or edit
        private string type="";

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="page">web page</param>
        /// <param name="columnCount">table columns count</param>
        public ProtocolInforTableModel(SSCPage page, int columnCount,string type)
            : base(columnCount)
        {
            // Any type other than "confirm" makes non-zero port cells "validateInput".
            this.page = page;
            this.type = type;
        }

        /// <summary>
        ///  convert obj  to cell
        /// </summary>
        /// <param name="obj">protocol</param>
        /// <param name="column">column</param>
        /// <returns>cell</returns>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            //init table cell
            Protocol protocol = obj as Protocol;
            // Columns are protocol name, connection status text, port, monitoring and last change
            // time; any other column index returns a blank cell.
            SSCTableCell cell = new SSCTableCell();

            // custom different cell
            switch (column)
            {
                case 0:
                    //init  accountProtocol
                    cell = SSCTableCell.CreateTextCell(SSCUtility.ConvertEnumTypeToString(protocol.AccountProtocol));
                    break;
                case 1:
                    //init connection result
                    cell = SSCTableCell.CreateTextCell(ManagerUtility.GetManagerConnectionStatusText(protocol.ConnectStatus));
                    break;
                case 2:
                    //init  port no
                    cell = new SSCTableCell();

                    //---- if port no "0"  show port info as "--",cell type is "text"
                    if (protocol.PortNo == 0)
                    {
                        cell.text = Resource_MachineAccountSetting_Action.TOKEN;
                        cell.type = "text";
                    }
                    else
                    {
                        cell.text = protocol.PortNo.ToString();

                        // if confirmtype is confirm,cell type is text,else the type is "validateInput"
                        if ("confirm".Equals(type))
                        {
                            cell.type = "text";
                        }
                        else
                        {
                            cell.type = "validateInput";
                        }

                    }
                    break;
                case 3:
                    // create monitor not IPMI a "--" cell 
                    if (protocol.AccountProtocol != AccountProtocolType.IPMI)
                    {
                        cell = SSCTableCell.CreateTextCell(Resource_MachineAccountSetting_Action.TOKEN);
                    }
                    else
                    {
                        //create monitor cell  if enabled is true show"enable" as text else as "disabled"  text  
                        cell = SSCTableCell.CreateTextCell(protocol.MonitoringEnable ?
                            Resources.Messages.Text_Enable : Resources.Messages.Text_Disable);
                    }
                    break;
                case 4:
                    cell = SSCTableCell.CreateDateTimeCell(protocol.TimeOfLastChange);
                    break;
                default:
                    break;
            }
            return cell;
        }
    }

    /// <summary>
    /// protocol info table model info
    /// </summary>
    private class AddProtocolInforTableModel : SSCTableModel
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="columnCount">table columns count</param>
        public AddProtocolInforTableModel(int columnCount)
            : base(columnCount)
        {

        }

        /// <summary>
        ///  convert obj  to cell
        /// </summary>
        /// <param name="obj">protocol</param>
        /// <param name="column">column</param>
        /// <returns>cell</returns>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            //init table cell
            Protocol protocol = obj as Protocol;
            // Columns are protocol name, port and monitoring; here the port is always plain text,
            // with "--" for 0.
            SSCTableCell cell = new SSCTableCell();

            // custom different cell
            switch (column)
            {
                case 0:
                    //init  accountProtocol
                    cell = SSCTableCell.CreateTextCell(SSCUtility.ConvertEnumTypeToString(protocol.AccountProtocol));
                    break;
                case 1:
                    //init  port no
                    //---- if port no "0"  show port info as "--"
                    if (protocol.PortNo == 0)
                    {
                        cell = SSCTableCell.CreateTextCell(Resource_MachineAccountSetting_Action.TOKEN);
                    }
                    else
                    {
                        cell = SSCTableCell.CreateTextCell(protocol.PortNo.ToString());
                    }
                    break;
                case 2:
                    // create monitor not IPMI a "--" cell 
                    if (protocol.AccountProtocol != AccountProtocolType.IPMI)
                    {
                        cell = SSCTableCell.CreateTextCell(Resource_MachineAccountSetting_Action.TOKEN);
                    }
                    else
                    {
                        //create monitor check cell, checked if monitoring is enabled
                        cell = SSCTableCell.CreateCheckTextCell(Resources.Messages.Text_EnableMonitor);
                        // The checkbox starts checked when the enumerated protocol already has
                        // monitoring enabled.
                        cell.selected = protocol.MonitoringEnable;
                    }
                    break;
                default:
                    break;
            }
            return cell;
        }
    }
}
