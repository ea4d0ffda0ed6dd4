/*
 * Serves the requests behind a policy's event-handler settings form. Page_Load resolves the policy
 * manager and branches on the "action" parameter: it builds the data for the add or edit form,
 * rebuilds dependent combo boxes after a category, provider or event change, adds one blank action
 * row, or saves the form. Each branch writes its results into the shared serializerData hashtable.
 * Echoed navigation parameters are then added, and the whole table is written to the response as
 * one JSON object. Saving builds a PolicySetting in single-event, whole-category or compound A/B
 * mode, together with an ordered PolicyActionOrder array, and hands both to the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Web;
using ZenvoNor.Model;
using ZenvoNor.Web.Util;
using WebConsole.Business;
using Caltetix.Provisioning.Web.Util;
using Resources;
using ZenvoNor.CoordinatingService.Wcf.Behavior.SyncTransactionBehavior;
using WebConsole.Web.Util;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using ZenvoNor.ProvisioningService.Wcf.Behavior;
using ZenvoNor.DataAccess;
using Policy = ZenvoNor.Model.Policy;
using ZenvoNor.UniversalConnector;
using ZenvoNor;

public partial class Control_Action_PolicyHandleAction : SSCPage
{
    /// <summary>
    /// Named after the page class's short name. It logs debug traces of settings and action orders,
    /// and an error when a posted action cannot be resolved.
    /// </summary>
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Control_Action_PolicyHandleAction).Name);
    /// <summary>
    /// Collects every response entry for this request, and Page_Load serializes it at the end.
    /// Hashtable.Add throws on a duplicate key, so each helper adds its own distinct keys and each
    /// key is added only once per request.
    /// </summary>
    private Hashtable serializerData = new Hashtable();
    /// <summary>
    /// Number of blank action rows offered on a fresh add page. It is also the row limit passed to
    /// the handler table model.
    /// </summary>
    private const int MAX_ROW_NUM = 5;
    /// <summary>
    /// Set at the start of Page_Load, before any branch runs. Every query and save below goes
    /// through it.
    /// </summary>
    private WebConsole.Business.IPolicyManager policyManager;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Looked up by the interface's type name. The "as" cast yields null if the registered
        // object is not an IPolicyManager.
        policyManager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IPolicyManager).Name) as IPolicyManager;

        // Prepares PolicyUtility's event lookup data before the category, provider and event
        // lookups that the branches perform.
        PolicyUtility.InitEventInfoMap();
        string action = Request["action"];
        // Each case fills serializerData with its own keys. Only the default case leaves without
        // producing output.
        switch (action)
        {
            case "add":
                InitAddPage();
                break;

            case "edit":
                InitEditPage();
                break;

            case "addPolicyAction":
                CommitAction("add");
                break;

            case "editPolicyAction":
                CommitAction("edit");
                break;

            case "catagoryChangedAction":
                string category = Request["category"];
                // The combo-change cases check their inputs before doing any work. A null or empty
                // value throws ArgumentException, so no JSON is written for an incomplete request.
                if (string.IsNullOrEmpty(category))
                {
                    throw new ArgumentException();
                }
                CategoryChangedAction(category);
                break;

            case "providerChangedAction":
                category = Request["category"];
                string provider = Request["provider"];
                // A provider change needs both category and provider, because the event list
                // depends on the pair.
                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(provider))
                {
                    throw new ArgumentException();
                }
                ProviderChangedAction(category, provider);
                break;

            case "eventChangedAction":
                category = Request["category"];
                provider = Request["provider"];
                string eventId = Request["eventId"];
                // An event change needs all three values, because the event name is found by
                // searching the pair's events for the id.
                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(provider) || string.IsNullOrEmpty(eventId))
                {
                    throw new ArgumentException();
                }
                EventChangedAction(category, provider, eventId);
                break;
            case "addactionrow":
                AddActionRow();
                break;
            default:
                // An unknown or missing action ends here with an empty response body and skips the
                // JSON output below.
                return;
        }
        // Added after the branch so that every JSON reply carries the navigation context
        // (frompage, groupid, modelid, radio) back to the client.
        InitRequestParameters();
        string jsonString = WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData);
        // Keys added by the branch and the echoed parameters appear side by side in the same JSON
        // object.
        Response.Write(jsonString);
    }
    /// <summary>
    ///  add new policyhandler row
    /// </summary>
    private void AddActionRow()
    {
        // An empty order array with a row count of 1 makes InitActionTable produce exactly one
        // null placeholder row. It is returned under "addTableModel" rather than "ActionList".
        PolicyActionOrder[] policyActionOrder = new PolicyActionOrder[0];
        serializerData.Add("addTableModel", this.InitActionTable(policyActionOrder, 1));
    }

    /// <summary>
    /// init request parameter
    /// </summary>
    private void InitRequestParameters()
    {
        // Values are copied as received, so an absent parameter is stored as null.
        serializerData.Add("frompage", Request["frompage"]);
        serializerData.Add("groupid", Request["groupid"]);
        serializerData.Add("modelid", Request["modelid"]);
        serializerData.Add("radio", Request["radio"]);
    }

    /// <summary>
    /// encode a value for a single-quoted string inside a javascript: link
    /// </summary>
    /// <param name="value">raw value</param>
    /// <returns>encoded value</returns>
    private static string EncodeScriptString(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }
    
    /// <summary>
    /// Category is changed
    /// And init category list
    /// </summary>
    /// <param name="category">category changed  value</param>
    /// <returns> 
    ///         serializerData["ProviderList"]  value is List<string>
    /// </returns>
    private void CategoryChangedAction(string category)
    {
        // An empty entry is appended so the provider combo always has at least one item. Index 0
        // therefore exists even when the category has no providers.
        List<string> allProviderByCategory = PolicyUtility.GetProviderByCategoryStr(category);
        allProviderByCategory.Add(string.Empty);
        // Preselects the first provider and then continues the cascade. The provider step adds
        // "EventList" and the event step adds "EventName", so one request returns all three
        // dependent controls.
        serializerData.Add("ProviderList", CreateComboBox("providerCombBox", allProviderByCategory, allProviderByCategory[0]));
        ProviderChangedAction(category, allProviderByCategory[0]);
    }

    /// <summary>
    /// Provider is changed
    /// And init eventId list
    /// </summary>
    /// <param name="category">category  value</param>
    /// <param name="provider">provider  value</param>
    /// <returns> 
    ///         serializerData["EventList"]  value is List<string>
    /// </returns>
    private void ProviderChangedAction(string category, string provider)
    {
        List<EventInfo> allEventIdByCategoyProvider = PolicyUtility.GetEventIdByCategroyProvider(category, provider);
        // CreateEventIdList always appends an empty entry, so allEventIdList[0] exists. When the
        // pair has no events, the empty entry is selected and "EventName" ends up empty.
        List<string> allEventIdList = CreateEventIdList(allEventIdByCategoyProvider);
        serializerData.Add("EventList", CreateComboBox("eventIdCombBox", allEventIdList, allEventIdList[0]));
        EventChangedAction(category, provider, allEventIdList[0]);
    }

    /// <summary>
    /// Event is changed
    /// And init event name
    /// </summary>
    /// <param name="category">category changed</param>
    /// <param name="provider">provider  value</param>
    /// <param name="eventId">eventid  value</param>
    /// <returns> 
    ///         serializerData["EventName"]  value is string
    /// </returns>
    private void EventChangedAction(string category, string provider, string eventId)
    {
        // Re-queries the pair's events and searches them in order for the id. The first match's
        // EventSource becomes the display name; an id with no match leaves the name empty.
        List<EventInfo> allEventIdByCategoyProvider = PolicyUtility.GetEventIdByCategroyProvider(category, provider);
        string eventName = string.Empty;
        foreach (EventInfo curEventInfo in allEventIdByCategoyProvider)
        {
            if (curEventInfo.EventId.Equals(eventId))
            {
                eventName = curEventInfo.EventSource;
                break;
            }
        }
        logger.Debug(" EventChangedAction: EventName is " + eventName);
        serializerData.Add("EventName", eventName);
    }
    /// <summary>
    /// init perspective node path
    /// </summary>
    /// <param name="serializerData">request data collection</param>
    /// <param name="nodePathString">eventhandling string</param>
    private void InitPolicyHandleNodePath(Hashtable serializerData, string nodePathString)
    {
        string fromPage = Request["frompage"];
        string groupID = Request["groupid"];
        string modelid = Request["modelid"];
        // Request values placed inside javascript: strings go through EncodeScriptString. GUIDs
        // formatted with "N" (32 hex digits, no hyphens) are inserted as they are.
        string scriptGroupID = EncodeScriptString(groupID);
        string scriptModelId = EncodeScriptString(modelid);
        string scriptFromPage = EncodeScriptString(fromPage);
        Guid policyid = WebConsole.Web.Util.SSCUtility.StringToGuid(Request["policyid"]);

        // Without a stored policy there is no display name for the breadcrumb, so the method
        // returns without adding "nodepath".
        Policy policy = policyManager.QueryPolicy(policyid);
        string nodeDisplayName = null;
        if (policy != null)
        {
            nodeDisplayName = policy.Name;
        }
        else
        {
            return;
        }

        // The policy tree node's id in "N" format. It is passed in the links and is the breadcrumb
        // root when no referring page is given.
        Guid policyNodeId = ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.PolicyNode);
        string strPolicyNodeId = policyNodeId.ToString("N");
        // The referring page decides the breadcrumb. No value roots it at the policy node.
        // "groupproperty" roots it at the group id and passes frompage and groupid on through the
        // policy link. "modelproperty" builds a three-level path. Any other value adds no
        // "nodepath".
        if (fromPage == null || "".Equals(fromPage))
        {
            // Reopens the policy's detail view. The same parameters go to both the setting page
            // and its action handler.
            string handleEvents = "javascript:openSettingView('" + Control.Setting.PolicySetting.URL
                + "', '" + Control.Action.PolicySettingAction.URL
                + "',{ parameters : { 'action' : 'showdetail', 'id' : '" + policyid.ToString("N") + "', 'policynodeid' : '" + strPolicyNodeId + "' }," +
                  "actionParameters: {'action': 'showdetail', 'id' : '" + policyid.ToString("N") + "', 'policynodeid' : '" + strPolicyNodeId + "' } });";

            // The last argument is the link for the current handling step, which does nothing when
            // clicked.
            serializerData.Add("nodepath", WebConsole.Web.Util.SSCUtility.GetNodepath(strPolicyNodeId, nodeDisplayName, handleEvents, nodePathString, "javascript:return void(0);"));

        }
        else if ("groupproperty".Equals(fromPage))
        {
            string handleEvents = "javascript:openSettingView('" + Control.Setting.PolicySetting.URL
                + "', '" + Control.Action.PolicySettingAction.URL
                + "',{ parameters : { 'action' : 'showdetail', 'id' : '" + policyid.ToString("N") + "', 'policynodeid' : '" + strPolicyNodeId + "','frompage' : '" + scriptFromPage + "','groupid':'" + scriptGroupID + "' }," +
                "actionParameters: {'action': 'showdetail', 'id' : '" + policyid.ToString("N") + "', 'policynodeid' : '" + strPolicyNodeId + "','frompage' : '" + scriptFromPage + "','groupid':'" + scriptGroupID + "' } });";

            serializerData.Add("nodepath", WebConsole.Web.Util.SSCUtility.GetNodepath(groupID, nodeDisplayName, handleEvents, nodePathString, "javascript:return void(0);"));
        }
        else if ("modelproperty".Equals(fromPage))
        {
            IGroupManager groupManager = WebConsole.Web.Util.SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

            Guid modelId = WebConsole.Web.Util.SSCUtility.StringToGuid(Request["modelid"]);
            Guid nullGuid = Guid.Empty;

            // When the posted modelid converts to Guid.Empty, no "nodepath" is added.
            if (!nullGuid.Equals(modelId))
            {
                // The model is fetched through the group manager using the model id. Its
                // Identifier goes into the first breadcrumb link and its Name labels that level.
                ServerGroup groupInfo = groupManager.QueryGroupById(modelId);

                string strOldNode = "javascript:openSettingView('" + Operating.GeneralModelSetting.URL
                    + "', '" + Operating.Action.GeneralModelSettingAction.URL
                    + "',{ parameters : { 'action' : 'edit', 'id' : '" + groupInfo.Identifier.ToString("N") + "', 'groupid' : '" + scriptGroupID + "' }," +
                    "actionParameters: {'action': 'edit', 'id' : '" + groupInfo.Identifier.ToString("N") + "', 'groupid' : '" + scriptGroupID + "' } });";

                string strNewNode = "javascript:openSettingView('" + Control.Setting.PolicySetting.URL
                     + "', '" + Control.Action.PolicySettingAction.URL
                     + "',{ parameters : { 'action' : 'showdetail', 'id' : '" + policyid.ToString("N") + "', 'policynodeid' : '" + strPolicyNodeId + "','frompage' : '" + scriptFromPage + "','groupid':'" + scriptGroupID + "','modelid':'" + scriptModelId + "' }," +
                     "actionParameters: {'action': 'showdetail', 'id' : '" + policyid.ToString("N") + "', 'policynodeid' : '" + strPolicyNodeId + "','frompage' : '" + scriptFromPage + "','groupid':'" + scriptGroupID + "','modelid':'" + scriptModelId + "' } });";

                // Each inner list is a [display name, link] pair in breadcrumb order: the model's
                // settings, then the policy's detail view, then the current handler page with an
                // inert link.
                List<List<string>> nodepathList = new List<List<string>>();
                List<string> oldNodeInfo = new List<string>();
                oldNodeInfo.Add(groupInfo.Name);
                oldNodeInfo.Add(strOldNode);
                List<string> categoryNodeInfo = new List<string>();
                categoryNodeInfo.Add(nodeDisplayName);
                categoryNodeInfo.Add(strNewNode);
                List<string> policyHandlingInfo = new List<string>();
                policyHandlingInfo.Add(nodePathString);
                policyHandlingInfo.Add("javascript:return void(0);");

                nodepathList.Add(oldNodeInfo);
                nodepathList.Add(categoryNodeInfo);
                nodepathList.Add(policyHandlingInfo);

                serializerData.Add("nodepath", WebConsole.Web.Util.SSCUtility.GetNodepath(groupID, nodepathList));
            }
        }
    }

    /// <summary>
    /// view edit action page
    /// </summary>
    private void InitEditPage()
    {
        // "Memo" and "nodepath" are added before the setting is looked up, so they are returned
        // even when the early exit below is taken.
        serializerData.Add("Memo", (string)GetGlobalResourceObject("Messages", "Text_PolicyHandlerSettingEdit"));
        string nodePathString = (string)GetGlobalResourceObject("Messages", "Text_PolicyHandlerSettingEdit");
        InitPolicyHandleNodePath(serializerData, nodePathString);
        // Element 0 is the matched PolicySetting and element 1 its action orders. Both are null
        // when the requested id is not among the policy's settings.
        object[] editPolicySetting = GetEditPolicySetting();
        PolicySetting curPolicySetting = (PolicySetting)editPolicySetting[0];
        PolicyActionOrder[] curPolicyActionOrders = (PolicyActionOrder[])editPolicySetting[1];
        if (curPolicySetting == null)
        {
            return;
        }

        List<string> allCategory = PolicyUtility.GetAllStrEventCategory();
        List<string> resourceEventIdList = new List<string>();
        List<string> componentEventIdList = new List<string>();
        List<string> resourceEventNameList = new List<string>();
        PolicyEventCompositType eventCondition = PolicyEventCompositType.WITHOUT;
        bool multiEventFlag = false;
        //empty eventid means multiple event
        if (string.IsNullOrEmpty(curPolicySetting.EventId))
        {
            multiEventFlag = true;
        }

        string category = null;
        if (multiEventFlag)
        {
            try
            {
                // Splits the compound setting into group A resource events, group B compound
                // events, wait time, happened count and composite type. If anything in this block
                // throws, the lists stay as they are, eventCondition stays WITHOUT, and "waitTime"
                // and "happenedCount" may be missing from the response.
                CompoundEventsInfo compoundEvents = policyManager.ConvertCompoundEventsInfo(curPolicySetting);

                //init event id A event list table
                initGroupAEventListTable(compoundEvents.ResourceEvents, resourceEventIdList, componentEventIdList);
                
                //init event id B event list table
                initGroupBEventListTable(compoundEvents.CompoundEvents, resourceEventNameList);

                // init wait time
                this.serializerData.Add("waitTime", compoundEvents.WaitTime);

                // init happened count
                this.serializerData.Add("happenedCount", compoundEvents.HappenedCount);
                eventCondition = compoundEvents.CompositType;
            }
            catch 
            {
            }

            // A compound setting has no single category. The label of the Unknown category is
            // selected instead, and "noCategory" carries the flag to the client.
            category = PolicyUtility.GetCategory(EventCategory.Unknown);
            serializerData.Add("noCategory", multiEventFlag);
        }
        else
        {
            // For a single event, the category is derived from its event id and the provider is
            // taken from the stored setting.
            EventCategory eventCategory = PolicyUtility.GetCategoryByEventId(curPolicySetting.EventId);
            category = PolicyUtility.GetCategory(eventCategory);
        }

        //init category combobox
        serializerData.Add("EventCategoryList",
            CreateComboBox("eventDivisionCombBox", allCategory, category));

        //init provider combobox
        List<string> allProvider = PolicyUtility.GetProviderByCategoryStr(category);
        // The appended empty entry gives the compound case an item to select, since its provider
        // is the empty string.
        allProvider.Add(string.Empty);

        string provider = null;
        if (multiEventFlag)
        {
            provider = string.Empty;
        }
        else
        {
            provider = curPolicySetting.ProviderId;
        }
        serializerData.Add("ProviderList", CreateComboBox("providerCombBox", allProvider, provider));

        //init EventList
        List<EventInfo> allEventId = null;
        // An empty provider (the compound case) fetches no events, so the event combo holds only
        // the trailing empty entry.
        if (!string.IsNullOrEmpty(provider))
        {
            allEventId = PolicyUtility.GetEventIdByCategroyProvider(category, provider);
        }
        else
        {
            allEventId = new List<EventInfo>();
        }


        // Null id or description become empty strings, so selection by Equals and the "EventName"
        // value never see null. For a compound setting, the empty id selects the trailing empty
        // combo entry.
        string eventId = curPolicySetting.EventId;
        string resourceEvent = curPolicySetting.Description;
        //empty eventid
        if (eventId == null)
        {
            eventId = string.Empty;
        }
        //empty description
        if (resourceEvent == null)
        {
            resourceEvent = string.Empty;
        }
        List<string> allEventIdList = CreateEventIdList(allEventId);
        serializerData.Add("EventList", CreateComboBox("eventIdCombBox", allEventIdList, eventId));

        //init event name(select the type of the event id item)
        serializerData.Add("EventName", resourceEvent);
        logger.Debug("EventName is " + resourceEvent);

        // Lets the client switch the form to compound mode. It is true exactly when the stored
        // EventId is null or empty.
        serializerData.Add("MultiEventFlag", multiEventFlag);

        //init range and link target combobox(policy's name)
        serializerData.Add("PolicySettingName", curPolicySetting.ActionOrderDescription);

        //init Action List table
        serializerData.Add("ActionList", InitActionTable(curPolicyActionOrders, curPolicyActionOrders.Length));
        // The action table has exactly as many rows as there are stored orders, with no blank
        // padding. The A and B tables and the component combo are then built from the lists filled
        // above; all three are empty for a single-event setting.
        initEventListTable(resourceEventIdList, resourceEventNameList, componentEventIdList);
        //init n events condition item
        serializerData.Add("eventCondition", CreateConditionComboBox(eventCondition));

      
    }
    /// <summary>
    /// init event lists
    /// </summary>
    /// <param name="CompoundEvents">compound events collection</param>
    /// <param name="groupBEventList">GroupB event id list</param>
    private void initGroupBEventListTable(PolicySettingCollection CompoundEvents,List<string> groupBEventList)
    {
        // Each compound event id is looked up, and ids with no known EventInfo are skipped. The B
        // list can therefore be shorter than the collection.
        if (CompoundEvents != null)
        {
            foreach (PolicySetting curResourceEvent in CompoundEvents)
            {
                EventInfo curEventInfo = PolicyUtility.GetEventInfoByEventID(curResourceEvent.EventId);
                if (curEventInfo != null)
                {
                    groupBEventList.Add(curEventInfo.EventId);
                }
            }
        }
      
    }

    /// <summary>
    /// init event lists
    /// </summary>
    /// <param name="resourceEvents">resource events collection</param>
    private void initGroupAEventListTable(PolicySettingCollection resourceEvents, List<string> groupAEventList, List<string> componentEventList)
    {
        // For each resource event that resolves to a known EventInfo, its id goes to the A list
        // and its EventSource to the component list. The two lists stay aligned by position.
        if (resourceEvents != null)
        {
            foreach (PolicySetting curResourceEvent in resourceEvents)
            {
                logger.Debug(string.Format(" [{0}]resource is provider[{1}] event[{2}]"
                    , curResourceEvent.Description, curResourceEvent.ProviderId, curResourceEvent.EventId));
                EventInfo curEventInfo = PolicyUtility.GetEventInfoByEventID(curResourceEvent.EventId);
                if (curEventInfo != null)
                {
                    groupAEventList.Add(curEventInfo.EventId);
                    componentEventList.Add(curEventInfo.EventSource);
                }
            }
        }

    }

    /// <summary>
    /// init event list
    /// </summary>
    /// <param name="groupAEventList">GroupA event id and source list</param>
    /// <param name="groupBEventList">GroupB event id and source list</param>
    /// <param name="componentEventList">all componentEventList id</param>
    private void initEventListTable(List<string> groupAEventList, List<string> groupBEventList, List<string> componentEventList)
    {
        // The table ids aEventTable and bEventTable also prefix each row id. GetEventInfo strips
        // the same prefixes when the tables are posted back. The component combo gets "" as its
        // default, so only an empty entry would be preselected.
        serializerData.Add("AEventList",
           CreatEventListTable(groupAEventList, "aEventTable"));
        serializerData.Add("ComponentEventList",
           CreateComboBox("ComponentEventList", componentEventList, ""));
        serializerData.Add("BEventList",
          CreatEventListTable(groupBEventList, "bEventTable"));
    }

    /// <summary>
    /// GetEditPolicySetting
    /// </summary>
    /// <returns>
    ///     object[0]    data of PolicySetting,
    ///     object[1]    PolicyActionOrder of current guid
    /// </returns>
    private object[] GetEditPolicySetting()
    {
        // policyid selects the policy, and id selects one of its settings by Identifier.
        Guid policyId = WebConsole.Web.Util.SSCUtility.StringToGuid(Request["policyid"]);
        Guid eventId = WebConsole.Web.Util.SSCUtility.StringToGuid(Request["id"]);
        object[] returnObjs = new object[2];

        // The map pairs each of the policy's settings with its action orders. The first setting
        // whose Identifier equals the requested id is taken.
        Dictionary<PolicySetting, PolicyActionOrder[]> policyActionOrdersMap = policyManager.GetPolicyActionOrder(policyId);

        //init OneEvent page
        foreach (KeyValuePair<PolicySetting, PolicyActionOrder[]> keyValueSet in policyActionOrdersMap)
        {
            if (keyValueSet.Key.Identifier.Equals(eventId))
            {
                returnObjs[0] = keyValueSet.Key;
                returnObjs[1] = keyValueSet.Value;
                break;
            }
        }
        // If nothing matched, both slots stay null. InitEditPage and CommitAction test element 0
        // before going on.
        return returnObjs;
    }
    /// <summary>
    /// get condition ComboBox
    /// </summary>
    /// <returns>
    ///    condition combo box
    /// </returns>
    private SSCMenu CreateConditionComboBox(PolicyEventCompositType defaultValue)
    {
        SSCMenu conditionCombobox = new SSCMenu();
        // This id is also the form field name that GetMultiEventPolicySetting reads back.
        conditionCombobox.id = "conditioncombobox";

        //init condition combobox
        for (int i = 0; i < 2; i++)
        {
            // Builds two entries, for enum values 0 and 1. Each item's action is the enum member's
            // name, which GetMultiEventPolicySetting later parses case-insensitively. The item
            // whose integer value equals defaultValue is the one selected.
            PolicyEventCompositType handBox = (PolicyEventCompositType)Enum.ToObject(typeof(PolicyEventCompositType), i);
            SSCMenuItem combNode = new SSCMenuItem();
            string NameText = GetBindCondition(i);

            int defValue = (int)defaultValue;
            combNode.name = NameText;
            combNode.action = handBox.ToString();
            combNode.id = "condition" + i;
            if (defValue == i)
            {
                combNode.selected = true;
            }
            else
            {
                combNode.selected = false;
            }

            conditionCombobox.Add(combNode);
        }
        return conditionCombobox;
    }

    /// <summary>
    /// get binding condition from enum.
    /// </summary>
    /// <param name="condition">condition block id</param>
    /// <returns> condition name
    /// </returns>
    public static string GetBindCondition(int condition)
    {
        // Index 1 gives the COMPOUND text. Every other value, including 0, gives the WITHOUT text.
        switch (condition)
		{
			case 0:
				return Messages.Text_BindCondition_WITHOUT;
			case 1:
				return Messages.Text_BindCondition_COMPOUND;
			default:
				return Messages.Text_BindCondition_WITHOUT;
		}
    }

    /// <summary>
    /// Get the Actions Edited by the certain Policy, and order them according to the indexes.
    /// For short, newly added actions will get new action guids.
    /// </summary>
    /// <param name="ActionId">action ids</param>
    /// <param name="conditions">selected Action order of conditions</param>
    /// <param name="inputlabels">selected Action order of inputlabels</param>
    /// <param name="action">add or edit flag</param>
    /// <returns>the array PolicyActionOrders which has been ordered.</returns>
    private PolicyActionOrder[] GetActionOrder(Guid[] ActionId, string[] conditions, string[] inputlabels, string action)
    {
        // order counts only the rows actually added. It indexes conditions and inputlabels by
        // output position, not by loop position i.
        List<PolicyActionOrder> policyActionOrders = new List<PolicyActionOrder>();
        int order = 0;

        // On edit, each posted id is matched against the setting's stored orders, so existing
        // actions keep their identifiers. Unmatched ids are loaded as templates and given an empty
        // Identifier.
        if (action == "edit")
        {
            for (int i = 0; i < ActionId.Length;i++)
            {
                Guid id = ActionId[i];
                PolicyActionOrder policyOrder = null;
                #region GetOriginalActionOrder
                // The stored orders are reloaded through GetEditPolicySetting for every posted id.
                PolicyActionOrder[] originalPolicyActionOrder = (PolicyActionOrder[])GetEditPolicySetting()[1];
                for (int j = 0; j < originalPolicyActionOrder.Length; j++)
                {
                    PolicyActionOrder testPolicyActionOrder = originalPolicyActionOrder[j];
                    if (testPolicyActionOrder.PolicyAction.Identifier == id)
                    {
                        policyOrder = testPolicyActionOrder;
                        break;
                    }
                }
                //if not found original one, generate a new one.
				if (policyOrder == null)
				{
                    policyOrder = PolicyUtility.GetPolicyActionOrderByPolicyActionId(id);
                    // An empty identifier marks the action as new, so storage creates a fresh key
                    // instead of reusing the template's.
                    policyOrder.PolicyAction.Identifier = Guid.Empty;
				}

                #endregion

                // A row that could not be resolved is logged and skipped, and order does not
                // advance for it.
                if (policyOrder == null)
                {
                    logger.Error(string.Format("not found older of {0}", id));
                    continue;
                }
                
                // The first action has no preceding action to depend on, so its condition is
                // cleared whatever conditions[0] holds.
                if (order == 0)
                {
                    policyOrder.PolicyAction.Condition = "";
                }
                else
                {
                    policyOrder.PolicyAction.Condition = GetCondition(conditions[order]);
                }

                // An empty label is stored as it is. A number is shifted from the 1-based form
                // value to 0-based, so "3" is stored as "2". int.Parse throws on non-numeric
                // input.
                if (string.IsNullOrEmpty(inputlabels[order]))
                {
                    policyOrder.PolicyAction.ConditionLabel = inputlabels[order];
                }
                else
                {
                    policyOrder.PolicyAction.ConditionLabel = (int.Parse(inputlabels[order]) - 1).ToString();
                }

                // Post-increment gives this row the current position and moves order on. Three
                // rows get ActionIndex 0, 1 and 2.
                policyOrder.PolicyAction.ActionIndex = order++;

                policyActionOrders.Add(policyOrder);

                logger.Debug(string.Format("set edit order [{0}]: {1}", policyOrder.PolicyAction.ActionIndex.ToString(), policyOrder.PolicyAction.Description));
            }
        }
        else
        {
            // On add, a null id array yields an empty result. Each id is loaded as a template and
            // goes through the same condition and label handling as the edit branch.
            if (ActionId != null)
            {
                for (int i = 0; i < ActionId.Length;i++)
                {
                    Guid id = ActionId[i];
                    PolicyActionOrder policyOrder = PolicyUtility.GetPolicyActionOrderByPolicyActionId(id);
                    // Set id to Empty so that a new key would be generated in database (avoid conflict)
                    policyOrder.PolicyAction.Identifier = Guid.Empty;

                    if (order == 0)
                    {
                        policyOrder.PolicyAction.Condition = "";
                    }
                    else
                    {
                        policyOrder.PolicyAction.Condition = GetCondition(conditions[order]);
                    }

                    if (string.IsNullOrEmpty(inputlabels[order]))
                    {
                        policyOrder.PolicyAction.ConditionLabel = inputlabels[order];
                    }
                    else
                    {
                        policyOrder.PolicyAction.ConditionLabel = (int.Parse(inputlabels[order]) - 1).ToString();
                    }

                    policyOrder.PolicyAction.ActionIndex = order++;

                    policyActionOrders.Add(policyOrder);
                    logger.Debug(string.Format("set add order [{0}]: {1}", policyOrder.PolicyAction.ActionIndex.ToString(), policyOrder.PolicyAction.Identifier));
                }
            }
        }
        // The array order matches the ActionIndex values assigned above.
        return policyActionOrders.ToArray();
    }

    /// <summary>
    /// Get product condition
    /// </summary>
    /// <param name="condition">condition name</param>
    /// <returns></returns>
    private string GetCondition(string condition)
    {
        // Compares the posted label with the localized texts. The completed text maps to the first
        // constant and the failed text to the abnormal-end constant. Any other value, including
        // null, maps to the normal-end constant.
        if (Messages.Text_Condition_Completed.ToString().Equals(condition))
            return "PRE_REGISTRATION_ENDS";
        if (Messages.Text_Condition_Failed.ToString().Equals(condition))
            return "SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY";
        return "SERIAL_PRE_REGISTRATION_ENDS_NORMALLY";
    }

    /// <summary>
    /// view add action page
    /// </summary>
    private void InitAddPage()
    {
        // As on the edit page, "Memo" and "nodepath" are added first.
        serializerData.Add("Memo", (string)GetGlobalResourceObject("Messages", "Text_PolicyHandlerSettingNew"));
        string nodePathString = (string)GetGlobalResourceObject("Messages", "Text_PolicyHandlerSettingNew");
        InitPolicyHandleNodePath(serializerData, nodePathString);

        // init event category
        List<string> allEventCategory = PolicyUtility.GetAllStrEventCategory();
        // Preselects the first category, so the category list must have at least one entry.
        string eventCategory = allEventCategory[0];

        // componentEventIdList(is InitAllEventComponentComboBox)
        List<string> componentEventIdList = new List<string>();

        // groupAList(is InitOriginalAEventListTable)
        List<string> resourceEventIdList = new List<string>();

        // groupBList(is InitOriginalBEventListTable)
        List<string> resourceEventNameList = new List<string>();

        // init provider combobox
        List<string> allProvider = 
            PolicyUtility.GetProviderByCategoryStr(eventCategory);
        // Appending the empty entry keeps allProvider[0] valid. When the category has no
        // providers, firstProvider is empty and no events are fetched.
        allProvider.Add(string.Empty);
        string firstProvider = allProvider[0];
        serializerData.Add("ProviderList", CreateComboBox("providerCombBox", allProvider, firstProvider));

        // init eventId combobox
        List<EventInfo> firstAllEventId = null;
        if (!string.IsNullOrEmpty(firstProvider))
        {
            firstAllEventId = PolicyUtility.GetEventIdByCategroyProvider(eventCategory, firstProvider);
        }
        else
        {
            firstAllEventId = new List<EventInfo>();
        }

        // init eventName
        string firstEventId = string.Empty;
        string firstEventName = string.Empty;
        // If there are events, the first one is preselected and its EventSource shown as the name.
        // Otherwise both stay empty, which matches the trailing empty combo entry.
        if (firstAllEventId.Count > 0)
        {
            firstEventId = firstAllEventId[0].EventId;
            firstEventName = firstAllEventId[0].EventSource;
        }
        List<string> firstAllEventIdList = CreateEventIdList(firstAllEventId);

        serializerData.Add("EventName", firstEventName);

        // init EventCategory combobox
        serializerData.Add("EventCategoryList",
            CreateComboBox("eventDivisionCombBox", allEventCategory, eventCategory));

        // init eventId one category provider combobox
        serializerData.Add("EventList", CreateComboBox("eventIdCombBox", firstAllEventIdList, firstEventId));

        // init handler block
        PolicyActionOrder[] emptyPolicyActionOrder = new PolicyActionOrder[0];

        // init Action List table
        serializerData.Add("ActionList", InitActionTable(emptyPolicyActionOrder, MAX_ROW_NUM));

        // init event list(one event is not use that)
        initEventListTable(resourceEventNameList, resourceEventIdList, componentEventIdList);

        // init n events condition item
        PolicyEventCompositType eventCondition = PolicyEventCompositType.WITHOUT;
        // A new setting starts in single-event form. Its condition combo preselects WITHOUT, the A
        // and B tables are empty, and MAX_ROW_NUM blank action rows are offered.
        serializerData.Add("eventCondition", CreateConditionComboBox(eventCondition));

        
    }
    #region initEventListTable()

    /// <summary>
    /// create event Source's ids into EventIdList
    /// </summary>
    /// <param name="eventlist">all eventinfo list</param>
    /// <returns>all event's source id</returns>
    private List<string> CreateEventIdList(List<EventInfo> eventlist)
    {
        // Keeps the source list's order and always appends an empty entry last, so the result has
        // at least one element. Callers rely on this when they read index 0.
        List<string> eventIdList = new List<string>();
        foreach (EventInfo eventInfo in eventlist)
        {
            eventIdList.Add(eventInfo.EventId);
        }
        eventIdList.Add(string.Empty);
        return eventIdList;
    }

    /// <summary>
    /// create componentboxObj
    /// componentbox[id] is not sequence number
    /// </summary>
    /// <param name="comboBoxId">componentbox id</param>
    /// <param name="valueList">value list</param>
    /// <param name="defaultValue">default value</param>
    /// <returns>componentbox</returns>
    private SSCMenu CreateComboBox(string comboBoxId, List<string> valueList,  string defaultValue)
    {
        // Each item's id is the combo id plus its position, such as providerCombBox0 and
        // providerCombBox1. The displayed name and the submitted value are both the raw string.
        SSCMenu combobox = new SSCMenu();
        combobox.id = comboBoxId;

        for (int i = 0; i < valueList.Count; i++)
        {
            string value = valueList[i];
            SSCMenuItem item = new SSCMenuItem();

            item.name = value;
            item.action = value;
            item.id = comboBoxId + i;

            // Selection is by string equality. A default that is not in the list selects nothing,
            // and repeated equal values would all be selected.
            item.selected = value.Equals(defaultValue);
            combobox.Add(item);
        }
        return combobox;
    }

    /// <summary>
    /// set event list
    /// </summary>
    /// <param name="eventList">event list</param>
    /// <param name="tableId">tableId</param>
    /// <returns>event table view</returns>
    private SSCTableView CreatEventListTable(List<string> eventList, string tableId)
    {
        // Each id is resolved to its EventInfo, and the row ids are built from the same list, so
        // rows and ids line up by index.
        SSCTableView eventListTable = new SSCTableView();
        List<EventInfo> eventInfoList = new List<EventInfo>(); ;
        if (eventList.Count > 0)
        {
            foreach (string eventId in eventList)
            {
                EventInfo infoItem = new EventInfo();
                infoItem = PolicyUtility.GetEventInfoByEventID(eventId);
                eventInfoList.Add(infoItem);
            }
        }

        //action list
        SSCTableModel eventListTableModel = new EventListTableModel(1, tableId);
        // The model has a single column, and ConvertToCell renders each event's EventSource in it.
        eventListTableModel.SetObjects(eventInfoList.ToArray(), this.setRowId(eventInfoList, tableId));
        eventListTable = WebConsole.Web.Util.SSCUtility.CreateSSCTableView(eventListTableModel);
        return eventListTable;
    }

    /// <summary>
    /// event table need row id
    /// </summary>
    /// <param name="allEvent">Resource event list</param>
    /// <param name="tableId">html tableId</param>
    /// <returns>rowsIds</returns>
    private string[] setRowId(List<EventInfo> allEvent, string tableId)
    {
        // A row id is the table id, a hyphen, then the event id, for example bEventTable-<id>.
        // replaceRowsId removes that prefix when the table is posted back.
        string[] rowsId = new string[allEvent.Count];
        for (int i = 0; i < allEvent.Count; i++)
        {
            rowsId[i] = tableId.ToString() + '-' + allEvent[i].EventId.ToString();
        }
        return rowsId;
    }
    #endregion

    #region commit Action
    /// <summary>
    /// commit Action
    /// </summary>
    /// <param name="actionFlag"> add or edit Action</param>
    /// <returns></returns>
    private void CommitAction(string actionFlag)
    {
        //init data
        Guid policyId = WebConsole.Web.Util.SSCUtility.StringToGuid(Request["policyid"]);
        PolicySetting policySetting = null;
        // Add starts from a blank setting and edit loads the stored one. If the stored setting is
        // missing, or the flag is neither value, the method returns and the response carries only
        // the echoed parameters.
        if ("add".Equals(actionFlag))
        {
            policySetting = new PolicySetting();
        }
        else if ("edit".Equals(actionFlag))
        {
            policySetting = (PolicySetting)GetEditPolicySetting()[0];
        }

        if(policySetting ==null)
        {
            return;
        }

        // RadioFlag chooses the event mode. "oneCate" takes one provider and event from the
        // combos, "enableCate" uses every event of the selected category, and any other value
        // builds a compound A/B setting.
        if (!"oneCate".Equals(Request["RadioFlag"]))
        {
            //init old data
            Guid oldIdentifier = policySetting.Identifier;
            // Both ids are captured because the compound builders replace policySetting with the
            // object the manager returns. Restoring them keeps an edited setting tied to its
            // existing record.
            Guid oldPolicyId = policySetting.PolicyId;
            
            if("enableCate".Equals(Request["RadioFlag"]))
            {
                policySetting = GetCategoryEventPolicySetting(policySetting);
            }
            else
            {
                policySetting = GetMultiEventPolicySetting(policySetting);
            }


            //rebuild id
            policySetting.Identifier = oldIdentifier;
            policySetting.PolicyId = oldPolicyId;
        }
        else
        {
            // Single-event mode also sets PolicyId from the request and keeps the same setting
            // object.
            policySetting = GetOneEventPolicySetting(policySetting, policyId);
        }
        //set common data
        policySetting.Description = Request["eventName"];
        // Applied to every mode after the mode builders have run, so these posted values overwrite
        // whatever the builders set.
        policySetting.ActionOrderDescription = Request["handlerName"];
        logger.Debug(" policySetting.Identifier            : " + policySetting.Identifier.ToString());
        logger.Debug(" policySetting.Description           : " + policySetting.Description);
        logger.Debug(" policySetting.ActionOrderDescription: " + policySetting.ActionOrderDescription);
        logger.Debug(" policySetting.ProviderId            : " + policySetting.ProviderId);
        logger.Debug(" policySetting.EventId               : " + policySetting.EventId);

        //policyHandlerOrder handle
        List<PolicyActionOrder> policyActionOrders = new List<PolicyActionOrder>();
        PolicyActionOrder[] policyActionOrder = new PolicyActionOrder[0];

        // policyactionorder is split with StringSplit's default separator, while conditions and
        // inputlabels are split on commas. GetActionOrder reads the three arrays by row position,
        // so the client must post them in the same row order.
        string[] policyActionOrderStr = WebConsole.Web.Util.SSCUtility.StringSplit(Request["policyactionorder"]);
        string[] conditions = WebConsole.Web.Util.SSCUtility.StringSplit(Request["conditions"], ',');
        string[] inputlabels = WebConsole.Web.Util.SSCUtility.StringSplit(Request["inputlabels"], ',');
        Guid[] policyActionOrderGuid = WebConsole.Web.Util.SSCUtility.StringArrayToGuidArray(policyActionOrderStr);

        policyActionOrder = GetActionOrder(policyActionOrderGuid, conditions, inputlabels, actionFlag);
        //add new PolicyHandlerInterval object
        if ("add".Equals(actionFlag))
        {
            // Add passes the policy id separately. Edit relies on the identifiers carried inside
            // the setting and its orders.
            policyManager.AddPolicyOrder(policyId, policySetting, policyActionOrder);
        }
        else if ("edit".Equals(actionFlag))
        {
            policyManager.UpdatePolicyOrder(policySetting, policyActionOrder);
            // Reloads after the update so the response uses identifiers assigned by storage,
            // including new ones for added actions.
            object[] returnObjs  = GetEditPolicySetting();

            policySetting = (PolicySetting)returnObjs[0];
            policyActionOrder = (PolicyActionOrder[])returnObjs[1];

            //after edit pass the current new Guid to client. client will use the guid to refresh handler list.
            string indx = Request["rowIndx"];
            if (!string.IsNullOrEmpty(indx))
            {
                // rowIndx is a 0-based position in the reloaded order array, so "1" returns the
                // second action's identifier.
                int number = int.Parse(indx);
                serializerData.Add("rowId", policyActionOrder[number].PolicyAction.Identifier.ToString("N"));
            }
        }
    }

    /// <summary>
    /// Get One event policy setting
    /// </summary>
    /// <param name="policySetting">policy setting</param>
    /// <param name="policyId">policyid</param>
    /// <returns></returns>
    private PolicySetting GetOneEventPolicySetting(PolicySetting policySetting,Guid policyId)
    {
        // Provider and event ids are the submitted combo values, which are the raw strings the
        // combos were built from.
        policySetting.ProviderId= Request["providerCombBox"];
        policySetting.PolicyId = policyId;
        policySetting.EventId = Request["eventIdCombBox"];

        return policySetting;
    }

    /// <summary>
    /// get multi Event Policy Setting
    /// </summary>
    /// <param name="policySetting">policy set object</param>
    /// <returns></returns>
    private PolicySetting GetMultiEventPolicySetting(PolicySetting policySetting)
    {
        List<EventInfo> AEventIds = new List<EventInfo>();
        List<EventInfo> BEventIds = new List<EventInfo>();
        // These are the posted row ids of the A and B tables, still carrying their table prefixes.
        string strAEventIds = Request["allAEventId"];
        string strBEventIds = Request["allBEventId"];
        if (!string.IsNullOrEmpty(strAEventIds))
        {
            AEventIds = GetEventInfo(strAEventIds, "aEventTable");
        }
        int waitTime = 0;
        if (!string.IsNullOrEmpty(strBEventIds))
        {
            BEventIds = GetEventInfo(strBEventIds, "bEventTable");
        }
        else
        {
            // With an empty B table, a single placeholder whose id and provider are "dummy" is
            // passed, so the B array is never empty.
            EventInfo dummy = new EventInfo();
            dummy.EventId = "dummy";
            dummy.ProviderId = "dummy";
            BEventIds.Add(dummy);
        }

        // Wait time and happened count default to 0 when empty. int.Parse throws on non-numeric
        // values.
        if (!string.IsNullOrEmpty(Request["waitTime"]))
        {
            waitTime = int.Parse(Request["waitTime"]);
        }

        int happenedCount = 0;
        // The composite type defaults to WITHOUT. A posted value is the enum name from the
        // condition combo, parsed case-insensitively; a name that is not an enum member makes
        // Enum.Parse throw.
        string strPolicyEventCompositType = PolicyEventCompositType.WITHOUT.ToString();
        if(!string.IsNullOrEmpty(Request["conditioncombobox"]))
        {
            strPolicyEventCompositType = Request["conditioncombobox"];
        }
        PolicyEventCompositType curPolicyEventCompositType = (PolicyEventCompositType)Enum.Parse(typeof(PolicyEventCompositType), strPolicyEventCompositType, true);
        if (!string.IsNullOrEmpty(Request["happenedCount"]))
        {
            happenedCount = int.Parse(Request["happenedCount"]);
        }

        string eventDescription = Request["eventName"];
        // The manager combines the description, both event arrays, the composite type, wait time
        // and count into the setting it returns.
        policySetting = policyManager.GetCompoundEvents(policySetting, eventDescription, AEventIds.ToArray(), BEventIds.ToArray(), curPolicyEventCompositType, waitTime,happenedCount);
        return policySetting;
    }
    /// <summary>
    /// get category policySetting
    /// </summary>
    /// <param name="policySetting">policy setting</param>
    /// <returns></returns>
    private PolicySetting GetCategoryEventPolicySetting(PolicySetting policySetting)
    {
        string category = Request["eventDivisionCombBox"];
        string description = Request["eventName"];

        //get category's enum value
        EventCategory eventCategoryEnum =PolicyUtility.ConvertStringToCategory(category);
        // An Unknown category returns the setting unchanged. Otherwise every event of the category
        // becomes group A, and group B is the same "dummy" placeholder, with WITHOUT and zero wait
        // time and count.
        if(eventCategoryEnum != EventCategory.Unknown)
        {
            //group A
            List<EventInfo> events =PolicyUtility.GetEventIdByCategroy(category); 
            logger.Debug(" events.count = "+events.Count) ;
            //group B
            EventInfo dummy = new EventInfo();
            dummy.EventId = "dummy";
            dummy.ProviderId = "dummy";
            EventInfo[] BEventIds = new EventInfo[] { dummy };
            policySetting = policyManager.GetCompoundEvents(policySetting,description, events.ToArray(), BEventIds, PolicyEventCompositType.WITHOUT, 0,0);
        }
        return policySetting;
    }
    /// <summary>
    /// get event list
    /// </summary>
    /// <param name="eventIds">all event ids(from handler)</param>
    /// <param name="tableId">Event List's Id</param>
    /// <returns>event list which has event name</returns>
    private List<EventInfo> GetEventInfo(string eventIds, string tableId)
    {
        List<EventInfo> events = new List<EventInfo>();
        // Row ids are split, stripped of the table prefix and resolved one by one. The result
        // keeps the posted order.
        string[] eventIdShortStr = WebConsole.Web.Util.SSCUtility.StringSplit(eventIds);
        eventIdShortStr = replaceRowsId(eventIdShortStr, tableId);
        foreach (string curEvent in eventIdShortStr)
        {
            EventInfo curEventInfo = new EventInfo();
            curEventInfo = PolicyUtility.GetEventInfoByEventID(curEvent);

            events.Add(curEventInfo);
        }
        return events;
    }
    /// <summary>
    /// Removes every occurrence of the table id plus a hyphen from each row id, so
    /// aEventTable-&lt;id&gt; becomes &lt;id&gt;. The input array is left untouched and a new array
    /// is returned.
    /// </summary>
    public static string[] replaceRowsId(string[] rowsId, string tableId)
    {
        string[] curRowsId = new string[rowsId.Length];
        tableId = tableId + '-';
        for (int i = 0; i < rowsId.Length;i++ )
        {
            curRowsId[i] = rowsId[i].Replace(tableId, "");
        }
        return curRowsId;
    }
    #endregion
    /// <summary>
    /// init PolicyHandlerTable html(handler table)
    /// </summary>
    /// <param name="policyActionOrder"> current all policy HandlerOrder,
    ///                                  if current handler is edit only handler row[index]
    /// </param>
    /// <returns>action table view</returns>
    private SSCTableView InitActionTable(PolicyActionOrder[] policyActionOrder, int rowCount)
    {
        SSCTableView actionTable = new SSCTableView();
        List<PolicyActionOrder> actionTableItems = new List<PolicyActionOrder>();
        
        //init Action complex combo box data
        List<PolicyActionOrder> allPolicyActions = PolicyUtility.GetAllPolicyActionOrder();

        // for Action selection
        List<string> noActionList = new List<string>();
        string noActionTitle = Messages.Text_NoneId;

        // rowCount sets how many rows are produced. Existing orders fill the first positions and
        // null placeholders fill the rest: the add page passes 0 orders and 5 rows, giving 5
        // blanks, while an edit with 3 orders passes 3 and gets 3 filled rows.
        for (int i = 0; i < rowCount;i++)
        {
            // init action item
            if (i < policyActionOrder.Length)
            {
                actionTableItems.Add(policyActionOrder[i]);

                // add actions in current policy setting into active actions list.
                bool found = false;
                foreach (PolicyActionOrder oldPolActionOrder in allPolicyActions)
                {
                    if (oldPolActionOrder.PolicyAction.Description ==
                        policyActionOrder[i].PolicyAction.Description)
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    logger.Debug("use original order :" + policyActionOrder[i].PolicyAction.Description);
                    allPolicyActions.Add(policyActionOrder[i]);
                }


                // Rows whose action equals the "none" text are reported under "noAction" by their
                // identifier.
                if (policyActionOrder[i].PolicyAction.Action == noActionTitle)
                {
                    noActionList.Add(policyActionOrder[i].PolicyAction.Identifier.ToString("N"));
                }
            }
            else
            {
                actionTableItems.Add(null);
            }


        }
        serializerData.Add("noAction", noActionList);

        // set combo box index
        int addrowindex = 0;
        // For an added row, the client's rowIndex is passed to the table model. Every other action
        // passes 0. int.Parse throws if rowIndex is missing or not a number.
        if (Request["action"] == "addactionrow")
        {
            addrowindex = int.Parse(Request["rowIndex"]);
        }

        //action list
        EventHandlerListTableModel policyHandlerTableModel = new EventHandlerListTableModel(allPolicyActions.ToArray(), MAX_ROW_NUM, addrowindex);
        policyHandlerTableModel.SetObjects(actionTableItems.ToArray(), this.GetRowsId(actionTableItems));
        actionTable = WebConsole.Web.Util.SSCUtility.CreateSSCTableView(policyHandlerTableModel);
        return actionTable;
    }

    /// <summary>
    /// source componentbox does not has rowid
    /// </summary>
    /// <param name="list">rowsId list </param>
    /// <returns>rowsId</returns>
    private string[] GetRowsId(List<PolicyActionOrder> list)
    {
        // A filled row's id is its action identifier plus "actioncombobox" plus its position. A
        // blank row's id is "actioncombobox", its position and "rowId", for example
        // actioncombobox2rowId, so row ids differ by position.
        List<string> rowsIdList = new List<string>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                rowsIdList.Add(list[i].PolicyAction.Identifier.ToString("N" ) + "actioncombobox" + i);
            }
            else
            {
                rowsIdList.Add("actioncombobox"+i+"rowId");
            }
        }
        return rowsIdList.ToArray();
    }

    /// <summary>
    /// event list table model
    /// </summary>
    public class EventListTableModel : SSCTableModel
    {
        private string tableId;

        public EventListTableModel(int columnCount, string tableId)
            : base(columnCount)
        {
            this.tableId = tableId;
        }

        /// <summary>
        /// convert event info to table cell
        /// </summary>
        /// <param name="obj">event info</param>
        /// <param name="column">column index</param>
        /// <returns>table cell</returns>
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            EventInfo eventInfo = obj as EventInfo;
            // Only column 0 is filled, with the event's EventSource as both text and title. Any
            // other column gets an empty cell.
            if (column == 0)
            {
                string eventSource = eventInfo.EventSource;
                cell = SSCTableCell.CreateTextCell(eventSource);
                cell.title = eventSource;
            }
            return cell;
        }
    }
}
