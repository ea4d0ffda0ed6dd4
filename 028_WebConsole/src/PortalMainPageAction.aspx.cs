/*
 * Serves AJAX-style requests from the portal's main page. Page_Load reads the "action" value, runs
 * one branch, fills a Hashtable of named results and ends by writing that table as JSON. The
 * power, snapshot and VM-creation actions share one path: split the "selected" ids, map them to
 * machine ids through GetSelectedMachineId, compare the counts with
 * ValidateSelectedServerDefinition, then call the matching IVMManager method. The service-profile,
 * optical-drive, delete and scale actions work through IGroupManager, IProfileManager and
 * IVMManager, which SSCUtility looks up by type name on each call. A branch that skips its work
 * still returns JSON, only without a "result" key.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using WebConsole.Business;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using ZenvoNor.Model;
using System.Collections.Generic;
using ZenvoNor;

/// <summary>
/// portal中对服务器进行各种操作的后台网页
/// </summary>
public partial class Portal_Action_PortalMainPageAction : SSCPage
{
    /// <summary>
    /// Shared by all requests; the logger is named after the class's short type name.
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(Portal_Action_PortalMainPageAction).Name);

    /// <summary>
    /// Only one branch runs per request, and any keys it added are serialized at the end, so an
    /// unknown or missing action yields an empty JSON object rather than an error status.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Keys are added with Hashtable.Add, which throws on a repeated key, so each branch adds
        // every key at most once.
        Hashtable serializerData = new Hashtable();

        switch (Request["action"])
        {
            case "show":

                // The same "id" string is parsed as a Guid and separately classified by
                // SSCUtility.GetTreeNodeTypeById; tabId and the echoed nodeId are sent for every
                // node type.
                Guid ElementId = SSCUtility.StringToGuid(Request["id"]);
                bool isServerGroup = ElementType.ServerGroup == SSCUtility.GetTreeNodeTypeById(Request["id"]);
                serializerData.Add("tabId", SSCUtility.GetSelectedTabPageId(ElementId, "portalbodytabpanel"));
                serializerData.Add("nodeId", Request["id"]);
                serializerData.Add("isservergroup", isServerGroup);

                if (isServerGroup)
                {
                    ServerGroup serverGroup = GetServerGroup(ElementId);
                    // The scale counts are looked up and sent only for server groups, so for other
                    // node types these keys are absent.
                    serializerData.Add("scaleOutCount", serverGroup.ScaleOutCount);
                    serializerData.Add("scaleInCount", serverGroup.ScaleInCount);
                }

                break;

            case "showServiceProfile":
                // GetServiceProfileInfo writes its keys straight into the shared table.
                GetServiceProfileInfo(serializerData);
                break;

            case "updateServiceProfile":
                UpdateServiceProfile();
                // result is true whenever UpdateServiceProfile returns; a failure surfaces as an
                // exception that skips the JSON write, never as result false.
                serializerData.Add("result", true);
                break;

            case "checkhosttocreatevm":
                //获取参数机器和host
                string[] hostidlist = SSCUtility.StringSplit(Request["selected"]);
                // hostidlist keeps every selected token, while machineIdList holds only the tokens
                // that resolve to a machine, so the two lengths differ exactly when some selection
                // has no machine.
                List<Guid> machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                serializerData.Add("hostid", hostidlist[0]);

                break;

            // Start Machine
            case "boot":

                //获取参数机器和host
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (!ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                // result is set before the call, so an exception from StartupMachine still ends
                // the page before any JSON is written.
                StartupSelectedMachine(machineIdList.ToArray());

                break;

            // Suspend Machine
            case "suspend":

                //获取参数机器和host
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (!ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                // Suspend follows the same all-or-nothing rule as boot and sends every resolved
                // machine id in one call.
                SuspendSelectedMachine(machineIdList.ToArray());

                break;

            // Shutdown Machine
            case "shutdown":

                //获取参数机器和host
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (!ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                // Shutdown uses the same count check; a partial selection sends back no result and
                // shuts nothing down.
                ShutdownSelectedMachine(machineIdList.ToArray());

                break;

            // Reboot Machine
            case "reboot":

                //获取参数机器和host
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (!ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                // Reboot uses the same count check and passes all resolved machine ids at once.
                RebootSelectedMachine(machineIdList.ToArray());

                break;

            // Delete Machine
            case "delete":
                // Delete does not need every selection to have a machine: GetDeletedMachineId
                // splits the tokens between its returned list and hostOnlyIdList, which it fills
                // as a side effect.
                List<Guid> hostOnlyIdList = new List<Guid>();
                machineIdList = GetDeletedMachineId(Request["selected"],hostOnlyIdList);

                // result is reported true before the deletion runs, however the ids were split
                // between the two lists.
                serializerData.Add("result", true);

                DeleteSelectedMachine(machineIdList.ToArray(), hostOnlyIdList.ToArray());
                break;

            // Reset Machine
            case "reset":

                //获取参数机器和host
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (!ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                // Reset follows the same pattern but calls the forced reset on the manager.
                ResetSelectedMachine(machineIdList.ToArray());

                break;

            //光驱管理
            case "openOpticalDriverManage":
                // The three lists built below are parallel: the n-th optical drive's menu entry,
                // device name and key share one index.
                List<SSCMenu> driverComboBox = new List<SSCMenu>();
                List<string> deviceNames = new List<string>();
                IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                // selectedHostId is the server-definition id; the VM itself is found through
                // GetMachineOfServerDefinition, and the host id is only passed on to the
                // device-path helpers.
                Guid selectedHostId = SSCUtility.StringToGuid(Request["selected"]);

                Machine opticalDrivevirtualMachine = groupManager.GetMachineOfServerDefinition(SSCUtility.StringToGuid(Request["selected"]));

                IVMManager opticalDrivevmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

                int opticalDrivecount = 0;
                List<string> driverIds = new List<string>();


                // When the host has no machine, no keys are added, so the client sees no result
                // key.
                if (opticalDrivevirtualMachine != null)
                {
                    serializerData.Add("result", true);
                    MachineDetail vmServerMachine = opticalDrivevmManager.GetVMServerMachineByVMMachineId(opticalDrivevirtualMachine.Identifier);
                    // vmServerId stays Guid.Empty when the hosting server cannot be resolved and
                    // is passed on in that form.
                    Guid vmServerId = Guid.Empty;
                    if (vmServerMachine != null && vmServerMachine.Machine != null)
                    {
                        vmServerId = vmServerMachine.Machine.Identifier;
                    }

                    MachineProfile opticalDrivemProfile = opticalDrivevmManager.GetMachineProfile(ElementType.Machine, opticalDrivevirtualMachine.Identifier, Guid.Empty);
                    
                    if (opticalDrivemProfile != null && opticalDrivemProfile.StorageProfiles != null)
                    {
                        for (int i = 0; i < opticalDrivemProfile.StorageProfiles.Length; i++)
                        {
                            // Only optical drives are listed, and opticalDrivecount numbers them
                            // from 1 in profile order; a profile of disk, DVD, DVD yields entries
                            // 1 and 2.
                            if (opticalDrivemProfile.StorageProfiles[i].Type.Equals(StorageType.OpticalDrive))
                            {
                                opticalDrivecount++;
                                driverComboBox.Add(MachineProfileUtility.CreateDevicePath(opticalDrivecount, opticalDrivemProfile.StorageProfiles[i].DevicePath, selectedHostId, Guid.Empty, Guid.Empty, vmServerId));
                                deviceNames.Add(opticalDrivemProfile.StorageProfiles[i].DeviceName);
                                
                                // The key is the bus number, position and controller type joined
                                // with no separator; the submit branch rebuilds the same string to
                                // match drives, so both builders must stay identical.
                                driverIds.Add(opticalDrivemProfile.StorageProfiles[i].BusNumber.ToString()+
                                    opticalDrivemProfile.StorageProfiles[i].Position.ToString() +
                                    opticalDrivemProfile.StorageProfiles[i].ControllerType.ToString());
                            }
                        }
                    }
                    serializerData.Add("drivercombobox", driverComboBox.ToArray());
                    // Along with the per-drive entries, the full list of selectable device paths
                    // for this host and VM server is sent.
                    serializerData.Add("drivercomboboxmenuitemlist", MachineProfileUtility.GetDevicePathListItem(selectedHostId, Guid.Empty, Guid.Empty, vmServerId,null, true));
                    serializerData.Add("devicenames", deviceNames.ToArray());
                    serializerData.Add("driverids", driverIds.ToArray());
                }
                break;

            // Rebuilds the machine's storage list: non-optical entries pass through unchanged,
            // existing optical drives become Modify or Remove according to driverIds, and new
            // drives from driverPathArray become Add, then the whole profile goes to
            // ChangeMachineConfiguration.
            case "submitopticaldriver":
                //光驱管理提交
                string[] driverPathArray=null;
                IGroupManager groupManager1 = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
                List<Guid> opticalDriverManageMachineIdList1 = new List<Guid>();

                Machine opticalDrivevirtualMachine1 = groupManager1.GetMachineOfServerDefinition(SSCUtility.StringToGuid(Request["selected"]));

                // If the definition has no machine, the profile stays a fresh MachineProfile and
                // the id array sent at the end is empty.
                MachineProfile opticalDrivemProfile1 = new MachineProfile();
                IVMManager opticalDrivevmManager1 = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                if (opticalDrivevirtualMachine1 != null)
                {
                    opticalDriverManageMachineIdList1.Add(opticalDrivevirtualMachine1.Identifier);
                    opticalDrivemProfile1 = opticalDrivevmManager1.GetMachineProfile(ElementType.Machine, opticalDrivevirtualMachine1.Identifier, Guid.Empty);
                }

                // megedList gathers the entries that are not optical drives; hasoptic gathers the
                // optical drives that may be changed.
                List<StorageProfile> megedList = new List<StorageProfile>();//original
                List<StorageProfile> hasoptic = new List<StorageProfile>();//dvd
                if(opticalDrivemProfile1.StorageProfiles!=null){
                    foreach (StorageProfile sone in opticalDrivemProfile1.StorageProfiles)
                    {
                        if (!sone.Type.Equals(StorageType.OpticalDrive))
                        {
                            megedList.Add(sone);
                        }
                        else
                        {
                            hasoptic.Add(sone);
                        }
                    }
                }

                List<StorageProfile> addOrUpdateList = new List<StorageProfile>();

                Dictionary<string, string> busratiopath = new Dictionary<string, string>();
                string[] busbdratio = null;
                // Each driverIds token has the form key|encoded path and is split at the first
                // '|'. A token without '|' makes IndexOf return -1 and Substring throw, and a
                // repeated key makes Dictionary.Add throw.
                if (!string.IsNullOrEmpty(Request["driverIds"]))
	            {
                    busbdratio = SSCUtility.StringSplit(Request["driverIds"]);
	            }
                if (busbdratio != null)
                {
                    for (int i = 0; i < busbdratio.Length; i++)
                    {
                        int indz = busbdratio[i].IndexOf('|');
                        // The path part is URL-decoded, so a token ending in |%2Fiso%2Fa.iso
                        // stores /iso/a.iso under its key.
                        busratiopath.Add(busbdratio[i].Substring(0, indz), System.Web.HttpUtility.UrlDecode(busbdratio[i].Substring(indz + 1)));
                    }

                }
                
                // driverPathArray tokens have the form encoded path|marker; only the marker "-"
                // means a new drive, and ids[1] needs every token to contain a '|'.
                if(!string.IsNullOrEmpty(Request["driverPathArray"])){
                    driverPathArray = SSCUtility.StringSplit(Request["driverPathArray"]);
                }
                //add
                if (driverPathArray != null)
                {
                    for (int i = 0; i < driverPathArray.Length; i++)
                    {
                        string[] ids = SSCUtility.StringSplit(driverPathArray[i], '|');
                        if (ids[1] == "-")
                        {
                            // Each new drive gets Add with the decoded path as both DevicePath and
                            // Name; bus and position are not set here.
                            StorageProfile sp2 = new StorageProfile();
                            sp2.Request = ProfileRequest.Add;
                            sp2.Type = StorageType.OpticalDrive;
                            sp2.ResourceType = ResourceType.DvdDrive;
                            string decoded = HttpUtility.UrlDecode(ids[0]);
                            sp2.DevicePath = decoded;
                            sp2.Name = decoded;
                            addOrUpdateList.Add(sp2);
                        }
                    }
                }

                //update remove

                foreach (StorageProfile oneitem in hasoptic)
                {                    
                    // Every existing optical drive is matched by rebuilding the same concatenated
                    // key that the open branch sent out.
                    string tsstore = oneitem.BusNumber.ToString() +
                                    oneitem.Position.ToString() +
                                    oneitem.ControllerType.ToString();
                    // A drive whose key came back is kept as Modify; an empty path sets DevicePath
                    // and Name to null, otherwise both take the decoded path.
                    if (busratiopath.ContainsKey(tsstore))
                    {
                        oneitem.Request = ProfileRequest.Modify;
                        oneitem.Type = StorageType.OpticalDrive;
                        oneitem.ResourceType = ResourceType.DvdDrive;
                        
                        if (busratiopath[tsstore]==""){
                            oneitem.DevicePath =null;
                            oneitem.Name =null;
                        }
                        else
                        {
                            oneitem.DevicePath = busratiopath[tsstore];
                            oneitem.Name = busratiopath[tsstore];
                        }
                        
                    }
                    else
                    {
                        // A drive missing from driverIds is marked Remove, so the client must send
                        // back every drive it wants to keep.
                        oneitem.Request = ProfileRequest.Remove;
                        oneitem.Type = StorageType.OpticalDrive;
                        oneitem.ResourceType = ResourceType.DvdDrive;
                    }
                    addOrUpdateList.Add(oneitem);
               
                }
                // The final array holds the unchanged non-optical entries first, then the added
                // drives, then the modified or removed ones.
                megedList.AddRange(addOrUpdateList);
               
                opticalDrivemProfile1.StorageProfiles = megedList.ToArray();                

                // All changes go out in one call, for the single machine id collected above or for
                // none.
                opticalDrivevmManager1.ChangeMachineConfiguration(opticalDriverManageMachineIdList1.ToArray(), opticalDrivemProfile1);
                break;

            case "openSnapshotManage":
                //获取参数机器和host
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                machineIdList = GetSelectedMachineId(Request["selected"]);

                //不都是宿主机或者都是宿主机
                if (!ValidateSelectedServerDefinition(hostidlist, machineIdList))
                {
                    break;
                }
                serializerData.Add("result", true);
                // Only the first machine id is returned, even when several selections passed the
                // count check.
                serializerData.Add("machineId", machineIdList[0]);

                break;

            case "scalein":
                // The group id comes from "id". No keys are added, so the response is an empty
                // JSON object.
                ReleaseResource();
                break;

            case "scaleout":
                // As with scalein, the group comes from "id" and the response carries no keys.
                AssignResource();
                break;
            case "getSscAppMachineName":
                string SscAppName = "";
                hostidlist = SSCUtility.StringSplit(Request["selected"]);
                // IsResource must be exactly "true" for the machine-id lookup; any other value, or
                // none, uses GetMachineNameByTypeSscApp on the same tokens.
                if ((!string.IsNullOrEmpty(Request["IsResource"])) && (Request["IsResource"] == "true"))
                    SscAppName = MachineUtility.GetMachineNameByMachineIdTypeSscApp(hostidlist);
                else
                    SscAppName = MachineUtility.GetMachineNameByTypeSscApp(hostidlist);
                serializerData.Add("SscAppName", SscAppName);
                // The raw selection and the isMachine value are echoed back unchanged.
                serializerData.Add("ids", Request["selected"]);
                serializerData.Add("isMachine", Request["isMachine"]);

                break;
            default:
                break;
        }


        // This is the single exit: whatever the branch added is serialized once, and an exception
        // above skips this write.
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));

    }

    /// <summary>
    /// Resolves a group through IGroupManager; the show branch reads its scale counts.
    /// </summary>
    private ServerGroup GetServerGroup(Guid groupId)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        return groupManager.QueryGroupById(groupId);
    }

    /// <summary>
    /// 得到Service Profile相关信息
    /// </summary>
    private void GetServiceProfileInfo(Hashtable serializerData)
    {
        // hostId is a server-definition id. The machine may be null, and isassigned reports
        // whether one exists.
        Guid hostId = SSCUtility.StringToGuid(Request["hostId"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        ServerDefinition serverDefinition = groupManager.QueryServerDefinitionById(hostId);

        Machine machine = groupManager.GetMachineOfServerDefinition(hostId); //允许空值

        string tag = groupManager.GetTagByHostId(hostId);

        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        ServiceProfile profile = profileManager.GetServiceProfile(serverDefinition);

        serializerData.Add("isassigned", !(null == machine));
        serializerData.Add("hostid", SSCUtility.GuidToString(hostId));
        serializerData.Add("hostName", serverDefinition.HostName);
        serializerData.Add("tag", tag);
        // The stored password is never returned; a non-empty one is replaced by five asterisks, so
        // only its presence shows.
        serializerData.Add("password", String.IsNullOrEmpty(serverDefinition.Password) ? String.Empty : "*****");

        if (null != profile)
        {
            // Dates are saved in UTC by UpdateServiceProfile and converted to server local time
            // here; a null date stays null.
            serializerData.Add("serviceStartDate",profile.ServiceStartDate.HasValue ? profile.ServiceStartDate.Value.ToLocalTime() : profile.ServiceStartDate);
            serializerData.Add("serviceEndDate",  profile.ServiceEndDate.HasValue ? profile.ServiceEndDate.Value.ToLocalTime() : profile.ServiceEndDate);
            serializerData.Add("owner", String.IsNullOrEmpty(profile.Owner) ? String.Empty : profile.Owner);
            serializerData.Add("actor", String.IsNullOrEmpty(profile.Actor) ? String.Empty : profile.Actor);
        }
        else
        {
            // Without a profile, the start date defaults to the current server time and no
            // serviceEndDate key is written.
            serializerData.Add("serviceStartDate", DateTime.Now);
            serializerData.Add("owner", String.Empty );
            serializerData.Add("actor", String.Empty);
        }
    }

    /// <summary>
    /// 更新Service Profile
    /// </summary>
    private void UpdateServiceProfile()
    {
        // updatePassword tells UpdateServerDefinition whether to write the password; it stays
        // false unless the checkbox field is present.
        bool updatePassword = false;
        Guid hostId = SSCUtility.StringToGuid(Request["hostId"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;

        ServerDefinition serverDefinition = groupManager.QueryServerDefinitionById(hostId);

        Guid machine = serverDefinition.MachineId; //允许空值

        // Assignment is judged from a non-empty MachineId on the definition, and that flag decides
        // whether the host name, password and start date can change.
        bool isassigned = (machine != Guid.Empty);

        Machine machineObj = groupManager.GetMachineOfServerDefinition(hostId); //允许空值
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        ServiceProfile profile = profileManager.GetServiceProfile(serverDefinition);
        // A missing profile is created in memory and linked through ParentId; its empty Identifier
        // later selects CreateServiceProfile instead of UpdateServiceProfile.
        if (null == profile)
        {
            profile = new ServiceProfile();
            profile.ParentId = serverDefinition.Identifier;
        }


        if (!isassigned)
        {
            //只有未分配时才能修改host name/password/service start date
            serverDefinition.HostName = Request["hostname"];
            if (!String.IsNullOrEmpty(Request["enableeditpasswordcheck"]))
            {
                updatePassword = true;
                serverDefinition.Password = Request["password"];
            }

            groupManager.UpdateServerDefinition(serverDefinition, updatePassword);

            // startTime is a JavaScript date value converted to UTC and is written only while the
            // host is unassigned.
            profile.ServiceStartDate = SSCUtility.ConvertJSDateValueToUTCDateTime(Request["startTime"]);
        }

        string tag = Request["tag"];
        // The tag, end date, owner and actor are updated whether or not the host is assigned; an
        // absent field passes null.
        groupManager.SetTagByHostId(hostId, tag);

        if (!String.IsNullOrEmpty(Request["endTime"]))
        {
            //假如需要设为当天，就需要加上1天23:59:59.997 -- 毫秒级//
            long ticks = long.Parse(Request["endTime"]);
            // ts.Ticks divided by TicksPerMillisecond is 86,399,997, so an endTime of midnight,
            // say 0 ms, becomes 86399997, the last millisecond of that day. A non-numeric endTime
            // makes long.Parse throw.
            TimeSpan ts = TimeSpan.Parse("23:59:59.997");
            ticks = ticks + (ts.Ticks / TimeSpan.TicksPerMillisecond);

            profile.ServiceEndDate = SSCUtility.ConvertJSDateValueToUTCDateTime(ticks.ToString());
        }
        else
        {
            // An empty endTime clears any stored end date.
            profile.ServiceEndDate = null;
        }

        profile.Owner = Request["owner"];
        profile.Actor = Request["actor"];
        if (profile.Identifier == Guid.Empty)
        {
            profileManager.CreateServiceProfile(profile);
        }
        else
        {
            profileManager.UpdateServiceProfile(profile);
        }
    }

    /// <summary>
    /// 得到选择的机器ID集合
    /// </summary>
    /// <param name="selected"> host或machine的id（多台选择以空格分割）</param>
    /// <returns></returns>
    private List<Guid> GetSelectedMachineId(string selected)
    {
        string[] ids = null;
        List<Guid> machineIdList = new List<Guid>();
        ids = SSCUtility.StringSplit(selected); ;

        bool ismachine = false;
        // With ismachine true, each token is taken as a machine id as it stands; otherwise each is
        // looked up as a server definition, and tokens without a machine are dropped. For example,
        // A B C where B has no machine yields two ids. A non-boolean ismachine makes bool.Parse
        // throw.
        if (!string.IsNullOrEmpty(Request["ismachine"]))
        {
            ismachine = bool.Parse(Request["ismachine"]);
        }


        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        foreach (String id in ids)
        {
            if (ismachine)
            {
                machineIdList.Add(SSCUtility.StringToGuid(id));
            }
            else
            {
                //得到Profile
                Machine machineObj = groupManager.GetMachineOfServerDefinition(SSCUtility.StringToGuid(id)); //允许空值
                if (machineObj != null)
                {
                    machineIdList.Add(machineObj.Identifier);
                }
            }
        }
        return machineIdList;
    }

    /// <summary>
    /// 得到删除的机器ID集合
    /// </summary>
    /// <param name="selected"> host或machine的id（多台选择以空格分割）</param>
    /// <param name="hostOnlyIdList"> 只包含host的id列表</param>
    /// <returns></returns>
    private List<Guid> GetDeletedMachineId(string selected, List<Guid> hostOnlyIdList)
    {
        // The returned list holds the server-definition ids themselves, not machine ids, for hosts
        // that have a machine; the rest go into hostOnlyIdList, so each token lands in exactly one
        // list.
        List<Guid> machineIdList = new List<Guid>();
        string[] ids = SSCUtility.StringSplit(selected);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        foreach (String id in ids)
        {
            Guid hostId = SSCUtility.StringToGuid(id);
            //得到Profile
            Machine machineObj = groupManager.GetMachineOfServerDefinition(hostId); //允许空值
            if (machineObj != null)
            {
                machineIdList.Add(hostId);
            }
            else
            {
                hostOnlyIdList.Add(hostId);
            }
        }
        return machineIdList;
    }

    /// <summary>
    /// 验证选择：检查选的是否都是宿主机或者都是物理机
    /// </summary>
    /// <param name="hostIdList"></param>
    /// <param name="machineIdList"></param>
    /// <returns></returns>
    private bool ValidateSelectedServerDefinition(string[] hostIdList, List<Guid> machineIdList)
    {
        // True exactly when every token produced a machine id; with ismachine set this always
        // holds.
        return hostIdList.Length == machineIdList.Count;
    }

    /// <summary>
    /// 打开所选物理机
    /// </summary>
    /// <param name="machineIdList"> 机器ID集合</param>
    private void StartupSelectedMachine(Guid[] machineIdList)
    {
        // Each action helper fetches IVMManager by type name on every call and passes the whole id
        // array in a single call.
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        vmManager.StartupMachine(machineIdList);
    }

    /// <summary>
    /// 暂停所选物理机
    /// </summary>
    /// <param name="machineIdList"> 机器ID集合</param>
    private void SuspendSelectedMachine(Guid[] machineIdList)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        vmManager.SuspendMachine(machineIdList);
    }

    /// <summary>
    /// 关闭所选物理机
    /// </summary>
    /// <param name="machineIdList"> 机器ID集合</param>
    private void ShutdownSelectedMachine(Guid[] machineIdList)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        vmManager.ShutdownMachine(machineIdList);
    }

    /// <summary>
    /// 重启所选物理机
    /// </summary>
    /// <param name="machineIdList"> 机器ID集合</param>
    private void RebootSelectedMachine(Guid[] machineIdList)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        vmManager.RebootMachine(machineIdList);
    }

    /// <summary>
    /// 删除所选物理机
    /// </summary>
    /// <param name="runningHostIdList">物理机对应的宿主机Id列表</param>
    /// <param name="hostOnlyIdList"> 宿主机ID列表 </param>
    private void DeleteSelectedMachine(Guid[] runningHostIdList, Guid[] hostOnlyIdList)
    {
        // The VM delete runs only when some selection had a machine and "deletedisk" parses as a
        // boolean, whose value decides whether disks go too; a missing value skips the VM delete.
        if (runningHostIdList.Length>0) 
        {

            bool deletedisk = false;
            if (bool.TryParse(Request["deletedisk"], out deletedisk))
            {
                IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                vmManager.DeleteRunningVirtualMachines(Guid.Empty, runningHostIdList, deletedisk);
            }
        }

        // Host-only definitions are deleted one at a time, whether or not the VM delete ran.
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        foreach (Guid hostId in hostOnlyIdList) 
        {
            groupManager.DeleteServerDefinition(hostId);
        }   
    }

    /// <summary>
    /// 重置所选物理机
    /// </summary>
    /// <param name="machineIdList"> 机器ID集合</param>
    private void ResetSelectedMachine(Guid[] machineIdList)
    {
        IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;

        vmManager.ForceResetMachine(machineIdList);
    }
    /// <summary>
    /// 为该组分配资源池中的资源
    /// </summary>
    private void AssignResource()
    {
        Guid groupId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Asks IGroupManager to assign pool resources to the group from "id", with the other id
        // arguments left as Guid.Empty.
        groupManager.AssignResource(groupId, Guid.Empty, Guid.Empty, true, Guid.Empty);
    }

    /// <summary>
    /// 释放该组中的资源，放回资源池
    /// </summary>
    private void ReleaseResource()
    {
        Guid groupId = SSCUtility.StringToGuid(Request["id"]);
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        // Returns the group's machines to the pool through DeleteMachineToPoolGroup, with a null
        // second argument and all flags false.
        groupManager.DeleteMachineToPoolGroup(groupId, null, false, false, false);
    }


}
