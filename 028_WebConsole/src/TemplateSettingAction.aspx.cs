using System;
using System.Collections;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.DataAccess;

/// <summary>
/// A template's settings (Virtual/TemplateSetting.aspx), opened with the template's id from the template
/// lists of the VM server, datacenter and virtual manager pages ("from"), under their node ("parentid"):
/// "showforedit" answers its name, cost and description, "edit" changes them.
/// </summary>
public partial class Virtual_Action_TemplateSettingAction : SSCPage
{
    private Hashtable serializerData = new Hashtable();

    protected void Page_Load(object sender, EventArgs e)
    {
        IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        SoftwareDetail template = manager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(Request["id"]));
        if ("edit".Equals(Request["action"]))
        {
            template.Name = Request["name"];
            template.Cost = int.Parse(Request["cost"]);
            template.Description = Request["description"] == null ? "" : Request["description"];
            manager.UpdateSoftwareDetail(template, false);
        }
        // The path leads back to the template's detail under the page's node.
        string parameters = "{parameters:{'action':'show','id':'" + template.Identifier.ToString("N") + "','parentid':'"
            + HttpUtility.JavaScriptStringEncode(Request["parentid"]).Replace("%", "\\u0025") + "'}}";
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentid"], template.Name,
            "javascript:openSettingView('Resource/Software/TemplateDetail.aspx','Resource/Software/Action/TemplateDetailAction.aspx'," + parameters + ");",
            Resources.Messages.Button_Edit));
        serializerData.Add("name", template.Name);
        serializerData.Add("cost", template.Cost);
        serializerData.Add("description", template.Description);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }
}
