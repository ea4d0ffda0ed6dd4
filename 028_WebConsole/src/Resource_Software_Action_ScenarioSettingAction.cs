/*
 * Serves the settings of a scenario or backup image as JSON and saves edits to it. Page_Load runs
 * the action first, so an "edit" request stores the new name and description before the same
 * request reads the item back. The scenariotype parameter picks the source. BackupImage reads a
 * ScenarioImage through IVMManager, and anything else reads a SoftwareDetail through
 * IScenarioManager. Deploy-file scenarios also return their type and deploy permission values.
 */
using System;
using System.Web;
using System.Web.SessionState;

using System.Collections;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.DataAccess;
using WebConsole.Business;
using ZenvoNor.Model;
using WebConsole.Serialize;

public partial class Resource_Software_Action_ScenarioSettingAction : SSCPage, IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable returnTable = new Hashtable();
        string id = Request["id"];
        string action;

        if ((action = Request["action"]) != null)
        {
            switch (action)
            {
                case "show":
                    returnTable.Add("nodepath", this.InitNodepath(id));
                    break;
                case "edit":
                    this.EditScenario(id);
                    break;
            }
        }
        

        // Name, description and id are returned for both kinds of item, so the client gets the
        // same keys either way.
        if (Request["scenariotype"] == "BackupImage")
        {
            IVMManager ivmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            ScenarioImage image = ivmManager.QueryScenarioImage(SSCUtility.StringToGuid(Request["id"]));
            returnTable.Add("name", image.Name);
            returnTable.Add("description", image.Description);
            returnTable.Add("id", id);
        }
        else
        {
            SoftwareDetail detail = GetScenarioById(id);
            returnTable.Add("name", detail.Name);
            returnTable.Add("description", detail.Description);
            returnTable.Add("id", id);

            // Bit test on the DeployFile flag: when it is set the item is a deploy-file scenario,
            // and only then are scenariotype and the permission keys added.
            if (ScenarioType.DeployFile.Equals(detail.Type & ScenarioType.DeployFile))
            {
                returnTable.Add("scenariotype", SSCUtility.ConvertEnumTypeToString(detail.Type));
                if (detail.DeployFilePermission != null)
                {
                    // Fills the permission keys straight into returnTable; without permission
                    // settings only an empty deployfolder is returned.
                    ScenarioUtility.GetDeployPermission(detail.DeployFilePermission, returnTable);
                }
                else
                {
                    returnTable.Add("deployfolder", String.Empty);
                }
            }
        }
        // write result
        this.Response.Write(JsonSerializer.GetInstance().ToJson(returnTable));
    }

    private SoftwareDetail GetScenarioById(string targetScenarioId)
    {
        IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        return manager.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(targetScenarioId));
    }

    private void EditScenario(string targetScenarioId)
    {
        if (Request["scenariotype"] == "BackupImage")
        {
            IVMManager ivmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            ScenarioImage image = ivmManager.QueryScenarioImage(SSCUtility.StringToGuid(Request["id"]));
            image.Name = Request["name"];
            // A missing description is stored as an empty string rather than null.
            image.Description = Request["description"] == null?"":Request["description"];
            IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
            manager.UpdateBackupImage(image);
            return;
        }
        IScenarioManager managerObj = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
        SoftwareDetail detail = managerObj.GetSoftwareDetailBySoftwareId(SSCUtility.StringToGuid(targetScenarioId));
        detail.Name = Request["name"];
        detail.Description = Request["description"] == null?"":Request["description"];
        // A scenario without permission settings gets a new one tied to the same scenario image,
        // so SetDeployPermission always has an object to fill.
        if (detail.DeployFilePermission == null)
        {
            detail.DeployFilePermission = new DeployFilePermission();
            detail.DeployFilePermission.ScenarioImageId = detail.ScenarioImageId;
        }
        ScenarioUtility.SetDeployPermission(detail.DeployFilePermission, Guid.Empty);
        // An empty deploy path after filling means no folder was given, so the permission object
        // is dropped and the scenario is saved without one.
        if (string.IsNullOrEmpty(detail.DeployFilePermission.DeployPath))
        {
            detail.DeployFilePermission = null;
        }
        managerObj.UpdateSoftwareDetail(detail, false);
    }

    private SSCMenu InitNodepath(string targetObjectId)
    {
        return SSCUtility.GetNodepath(targetObjectId);
    }
}
