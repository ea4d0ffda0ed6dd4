using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

/// <summary>
/// An image of a template (Virtual/ImageDetail.aspx, opened from the image list of the template's page,
/// TemplateDetailAction, and from the path of the image's setting, ImageSettingAction): the image
/// (IVMManager's QueryScenarioImage: name, generation, snapshot, creation, location, VM server, whether it
/// is the template's default and has a master VM password), the template it is of (GetSoftwareDetailByScenarioImageId)
/// and, for a linked-clone template, the VMs made from it (EnumerateDifferentialCloneVMByScenarioImageId); the
/// page's Edit opens the image's setting. "id" is the image, "templateId" and "parentid" the template and the node
/// its page was opened under. An image the server does not hold answers its fault.
/// </summary>
public partial class Virtual_Action_ImageDetailAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "show":
                IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
                Guid imageId = SSCUtility.StringToGuid(Request["id"]);
                SoftwareDetail template = vmManager.GetSoftwareDetailByScenarioImageId(imageId);
                ScenarioImage image = vmManager.QueryScenarioImage(imageId);
                string parentId = HttpUtility.JavaScriptStringEncode(Request["parentid"]).Replace("%", "\\u0025");
                string parameters = "{ 'action':'show', 'id':'" + template.Identifier.ToString("N") + "', 'parentid':'" + parentId + "', 'viewname':'Virtual' }";
                serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentid"], template.Name,
                    "javascript:openSettingView('Resource/Software/TemplateDetail.aspx', 'Resource/Software/Action/TemplateDetailAction.aspx', { parameters: " + parameters + ", actionParameters: " + parameters + " });", image.Name));
                serializerData.Add("imagename", image.Name);
                serializerData.Add("generation", image.GenerationNumber == 0 ? Resources.Messages.Symbol_None : image.GenerationNumber.ToString());
                serializerData.Add("snapshotname", image.SnapshotName ?? string.Empty);
                serializerData.Add("createtime", image.CreateTime == DateTime.MinValue || image.CreateTime == System.Data.SqlTypes.SqlDateTime.MinValue.Value ? (object)string.Empty : image.CreateTime);
                serializerData.Add("location", image.Location ?? string.Empty);
                serializerData.Add("vmserver", image.HostName ?? string.Empty);
                serializerData.Add("isdefault", template.ScenarioImage != null && template.ScenarioImage.Identifier == image.Identifier);
                serializerData.Add("hassetpassword", image.MasterMachinePassword != null);
                serializerData.Add("templatename", template.Name);
                serializerData.Add("templatetype", ScenarioUtility.GetSoftwareType(template.Type));
                serializerData.Add("templatevm", template.MachineName ?? string.Empty);
                if ((template.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone)
                {
                    List<SSCTableCell[]> vms = new List<SSCTableCell[]>();
                    foreach (MachineDetail vm in vmManager.EnumerateDifferentialCloneVMByScenarioImageId(imageId))
                    {
                        vms.Add(new SSCTableCell[] {
                            MachineUtility.CreateMachineNameImageLinkCell(vm.Machine, "javascript:openVMDetail('" + vm.Machine.Identifier.ToString("N") + "')"),
                            SSCTableCell.CreateTextCell(vm.HostName ?? string.Empty), SSCTableCell.CreateTextCell(MachineUtility.GetPowerStatusOfMachine(vm.Machine)) });
                    }
                    CellsTableModel model = new CellsTableModel(3);
                    model.SetObjects(vms.ToArray());
                    serializerData.Add("vmlist", SSCUtility.CreateSSCTableView(model));
                }
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private class CellsTableModel : SSCTableModel
    {
        public CellsTableModel(int columnCount)
            : base(columnCount)
        {
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            return ((SSCTableCell[])obj)[column];
        }
    }
}
