/*
 * Shows and saves the settings of one scenario image, answering with JSON gathered in a shared
 * Hashtable. Page_Load reads the image id first. The show action then looks up the image, builds
 * the breadcrumb node path and, within that step, its template, whose name, type and machine are
 * added next; updateimage sets or clears the image's master-machine password. InitNodePath must
 * run before the template fields are read, because it is what assigns templateDetail.
 */
using System;
using System.Collections;
using System.Web;

using WebConsole.Business;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Plugins;
using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Web.Util;
using WebConsole.Web.Util.EventLog;
using ZenvoNor.Common;

public partial class Virtual_Action_ImageSettingAction : SSCPage
{
    /// <summary>
    /// Filled by whichever action runs and written once at the end of Page_Load; updateimage adds
    /// nothing, so it answers with an empty table.
    /// </summary>
    private Hashtable serializerData = new Hashtable();
    /// <summary>
    /// Set from Request["id"] before the action switch, so both actions query the same image.
    /// </summary>
    private Guid imageGuid = Guid.Empty;
    /// <summary>
    /// Assigned only by InitNodePath, and read by InitImageSetting afterwards.
    /// </summary>
    private SoftwareDetail templateDetail;

    /// <summary>
    /// site profile 
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// global variable
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request["action"];
       

        this.imageGuid = SSCUtility.StringToGuid(Request["id"]);
        switch (action)         
        {
            case "show":                                  
                this.InitImageSetting();
                break;
            case "updateimage":               
                this.UpdateImage();
                break;
        }
        this.Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(this.serializerData));
    }

    private void InitImageSetting()
    {
        IVMManager vmManager = (SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager);
        ScenarioImage imageDetail = vmManager.QueryScenarioImage(imageGuid);
        this.InitNodePath(imageDetail);
        serializerData.Add("ImageName", imageDetail.Name);
        serializerData.Add("VMFS", imageDetail.Location);
        serializerData.Add("VMServer", imageDetail.HostName);
        serializerData.Add("TemplateName", templateDetail.Name);
        serializerData.Add("TemplateType", ScenarioUtility.GetSoftwareType(templateDetail.Type));
        serializerData.Add("VMName", templateDetail.MachineName);
        // Server name and location are added only when the template is tied to a machine; that
        // machine is queried first, then the VM server machine returned for its identifier
        // supplies the name.
        if (templateDetail.MachineId != Guid.Empty)
        {
            IMachineManager machineManager = (SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager);
            Machine vmMachine = machineManager.QueryMachine(templateDetail.MachineId);
            MachineDetail vmServerMachine = vmManager.GetVMServerMachineByVMMachineId(vmMachine.Identifier);
            serializerData.Add("VMSName", vmServerMachine.Machine.Name);
            serializerData.Add("VMLocation", vmMachine.Location);
        }
        // Only a flag goes out, never the password itself; an empty-string password is non-null,
        // so it also counts as set.
        if (imageDetail.MasterMachinePassword != null)
        {
            serializerData.Add("hasSetPassword", "true");
        }
    }

    private void InitNodePath(ScenarioImage imageInfo)
    {
        IPerspectiveManager perspectiveManager = this.Session["perspectiveManager"] as IPerspectiveManager;
        IPerspective currentPerspective = perspectiveManager.CurrentPerspective;
        // Null means the image has no full tree path under the current perspective, so the
        // template and the breadcrumb come from request values instead.
        SSCTreeNode[] treeNodeses = SSCUtility.GetTreeFullPatchTreeNodes(currentPerspective.Name, Request["id"]);
        IScenarioManager scenarioManager = (SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager);
        if (treeNodeses == null)
        {
            templateDetail = scenarioManager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(Request["templateId"]));
            // The parent and image ids are encoded before being placed inside single-quoted script
            // strings; the template id is formatted with "N", which gives hex digits only, so it
            // is inserted as is.
            string parentIdArgument = EncodeScriptArgument(Request["parentid"]);
            string idArgument = EncodeScriptArgument(Request["id"]);
            string[] sTemplate = new string[] { @"javascript:openSettingView('Resource/Software/TemplateDetail.aspx', 'Resource/Software/Action/TemplateDetailAction.aspx',{ parameters : { 'action':'show', 'id':'", templateDetail.Identifier.ToString("N"), "' ,'parentid':'", parentIdArgument, "' },actionParameters: {'action':'show', 'id':'", templateDetail.Identifier.ToString("N"), "' ,'parentid':'", parentIdArgument, "' } });" };
            string templateAction = string.Concat(sTemplate);
            string[] sVirtual = new string[] {@"javascript:openSettingView('Virtual/ImageDetail.aspx','Virtual/Action/ImageDetailAction.aspx', {parameters:{'action' : 'show','templateId':'", templateDetail.Identifier.ToString("N"),
         "','parentid':'",parentIdArgument,"','id': '", idArgument, "'},actionParameters:{'action' : 'show','templateId':'", templateDetail.Identifier.ToString("N"), "','parentid':'", parentIdArgument,"','id': '", 
        idArgument, "'}})" };
            string VirtualAction = string.Concat(sVirtual);
            SSCMenu menu = SSCUtility.GetNodepath(Request["parentid"], templateDetail.Name, templateAction, imageInfo.Name, VirtualAction);
            SSCMenuItem nodepathItem = new SSCMenuItem();
            nodepathItem.name = (string)GetGlobalResourceObject("Messages", "MenuItem_EditImage");
            nodepathItem.action = "javascript:return void(0);";
            // Appends a final, non-navigating item for the edit page after the template and image
            // entries.
            menu.Add(nodepathItem);

            serializerData.Add("nodepath", menu);
        }
        else
        {
            // The node before the last one in the path supplies the software id used as the
            // template, so the path needs at least two nodes.
            string detailId = treeNodeses[treeNodeses.Length - 2].id;
            templateDetail = scenarioManager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(detailId));
            serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], (string)GetGlobalResourceObject("Messages", "MenuItem_EditImage"), "javascript:return void(0);"));
        }
        

    }

    private static string EncodeScriptArgument(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }
    private void UpdateImage()
    {
        bool isDoUpateOperation = false;
        string password = string.Empty;
        // There are three outcomes. When update and updatepassword are both "true", the request
        // password is stored, or an empty string when none is sent. When only update is "true",
        // nothing changes. Any other update value stores null, and null and the empty string stay
        // distinct when passed to the manager.
        if ("true".Equals(Request["update"]))
        {
            if ("true".Equals(Request["updatepassword"]))
            {
                if (!string.IsNullOrEmpty(Request["password"]))
                {
                    password = Request["password"];
                }
                else
                {
                    // SetPassword is empty
                    password = string.Empty;
                }
                isDoUpateOperation = true;
            }
        }
        else
        {
            // don't update
            password = null;
            isDoUpateOperation = true;
        }
        if (isDoUpateOperation)
        {
            IVMManager rs = (SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager);
            // The image is read fresh, and only its password field is changed before UpdateImage
            // saves it.
            ScenarioImage temp = rs.QueryScenarioImage(imageGuid);
            temp.MasterMachinePassword = password;
            rs.UpdateImage(temp, isDoUpateOperation);
        }
    }
}
