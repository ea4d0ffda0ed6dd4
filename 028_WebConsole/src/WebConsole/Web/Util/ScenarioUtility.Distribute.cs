using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>The distribute software page's lists: the software to pick by kind and the command options of each picked one.</summary>
    public static partial class ScenarioUtility
    {
        /// <summary>The kind of software the lists group a software of the type under.</summary>
        public static SoftwareGroupType GetSoftwareGroupType(ScenarioType type)
        {
            if ((type & ScenarioType.DeploymentManager) == ScenarioType.DeploymentManager)
            {
                return (type & ScenarioType.IncludeOSImage) == ScenarioType.IncludeOSImage ? SoftwareGroupType.OSImage
                    : (type & ScenarioType.Backup) == ScenarioType.Backup ? SoftwareGroupType.BackupTask : SoftwareGroupType.AppUpdate;
            }
            return (type & (ScenarioType.LocalScript | ScenarioType.Script)) != 0 ? SoftwareGroupType.Script
                : (type & ScenarioType.DeployFile) == ScenarioType.DeployFile ? SoftwareGroupType.DeployFile
                : (type & ScenarioType.Template) == ScenarioType.Template ? SoftwareGroupType.Template : SoftwareGroupType.Unknown;
        }

        /// <summary>The software of the kind (Unknown: every software), less those of the excluded ids.</summary>
        public static SoftwareDetail[] SoftwareFilter(SoftwareGroupType type, List<Guid> excluded)
        {
            IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
            return (manager.EnumerateSoftware() ?? new ScenarioCollection())
                .Where(s => (type == SoftwareGroupType.Unknown || GetSoftwareGroupType(s.Type) == type) && !excluded.Contains(s.Identifier))
                .Select(s => new SoftwareDetail(s)).ToArray();
        }

        /// <summary>One checkable row a software (its row id: the software's id): its name with its kind's image, and its kind.</summary>
        public static SSCTableView InitExternalSoftwaresTableForDeploy(SoftwareDetail[] softwares)
        {
            DeploySoftwareTableModel model = new DeploySoftwareTableModel(2);
            model.SetObjects(softwares, softwares.Select(s => s.Identifier.ToString("N")).ToArray());
            model.Sort(0, true);
            return SSCUtility.CreateSSCTableView(model);
        }

        /// <summary>A combo box of the kinds of software (the number of each kind its action), the kind given selected.</summary>
        public static SSCMenu CreateSoftwareTypeComboBox(string selectedType, string id)
        {
            SSCMenu combo = new SSCMenu();
            combo.id = id;
            combo.name = id;
            foreach (SoftwareGroupType type in Enum.GetValues(typeof(SoftwareGroupType)))
            {
                SSCMenuItem item = new SSCMenuItem();
                item.id = id + "_" + (int)type;
                item.name = GetSoftwareGroupTypeText(type);
                item.action = ((int)type).ToString();
                item.enable = true;
                combo.Add(item);
            }
            combo.SetSelectedItem(selectedType);
            return combo;
        }

        private static string GetSoftwareGroupTypeText(SoftwareGroupType type)
        {
            switch (type)
            {
                case SoftwareGroupType.OSImage: return Resources.Messages.TreeNode_Resource_OsImage;
                case SoftwareGroupType.BackupImage: return Resources.Messages.TreeNode_Resource_BackupImage;
                case SoftwareGroupType.BackupTask: return Resources.Messages.TreeNode_Resource_BackupTask;
                case SoftwareGroupType.AppUpdate: return Resources.Messages.TreeNode_Resource_AppUpdate;
                case SoftwareGroupType.DeployFile: return Resources.Messages.Text_File;
                case SoftwareGroupType.Script: return Resources.Messages.TreeNode_Resource_Script;
                case SoftwareGroupType.Template: return Resources.Messages.Text_Template;
                default: return Resources.Messages.Text_All;
            }
        }

        /// <summary>
        /// The software's images with their command options ("commandoptiontable", one row an image, its
        /// row id the image's id), whether the deploy's result is reflected ("isreflectresult"), and the
        /// software's id ("softwareId").
        /// </summary>
        public static void InitCommandOptionTable(Guid softwareId, SoftwareCommandOptionDetail detail, Hashtable serializerData)
        {
            SoftwareImageDetail[] images = detail.SoftwareImageDetailList ?? new SoftwareImageDetail[0];
            CommandOptionTableModel model = new CommandOptionTableModel(3);
            model.SetObjects(images, images.Select(i => i.Identifier.ToString("N")).ToArray());
            serializerData.Add("commandoptiontable", SSCUtility.CreateSSCTableView(model));
            serializerData.Add("isreflectresult", detail.IsReflectResult);
            serializerData.Add("softwareId", softwareId.ToString("N"));
        }

        /// <summary>
        /// Fills the detail with the software's images (as the page keeps them in the session,
        /// "commandOption") carrying the command options the request sends ("commandoption_" and
        /// "enabledcommandoption_" and the image's id) and whether the result is reflected
        /// ("isreflectresult"); softwareId is set to the request's "softwareId".
        /// </summary>
        public static void EditSoftwareImageDetailList(SoftwareCommandOptionDetail detail, ref Guid softwareId)
        {
            HttpRequest request = HttpContext.Current.Request;
            softwareId = SSCUtility.StringToGuid(request["softwareId"]);
            Dictionary<Guid, SoftwareCommandOptionDetail> options = SSCUtility.GetDetailViewDataFromSession("commandOption") as Dictionary<Guid, SoftwareCommandOptionDetail>;
            SoftwareCommandOptionDetail current;
            SoftwareImageDetail[] images = options != null && options.TryGetValue(softwareId, out current) && current.SoftwareImageDetailList != null
                ? current.SoftwareImageDetailList : new SoftwareImageDetail[0];
            foreach (SoftwareImageDetail image in images)
            {
                string id = image.Identifier.ToString("N");
                image.CommandOption = request["commandoption_" + id];
                image.EnabledCommandOption = "true".Equals(request["enabledcommandoption_" + id]);
            }
            detail.SoftwareImageDetailList = images;
            detail.IsReflectResult = "true".Equals(request["isreflectresult"]);
        }

        private class DeploySoftwareTableModel : SSCTableModel
        {
            public DeploySoftwareTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SoftwareDetail software = (SoftwareDetail)obj;
                if (column == 0)
                {
                    SSCTableCell cell = SSCTableCell.CreateImageTextCell(software.Name, GetScenarioImage(software.Type), software.Name);
                    cell.SetSortValue(software.Name);
                    return cell;
                }
                return SSCTableCell.CreateTextCell(GetSoftwareType(software.Type));
            }
        }

        private class CommandOptionTableModel : SSCTableModel
        {
            public CommandOptionTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                SoftwareImageDetail image = (SoftwareImageDetail)obj;
                string id = image.Identifier.ToString("N");
                switch (column)
                {
                    case 0:
                        return SSCTableCell.CreateTextCell(image.Name);
                    case 1:
                        return SSCTableCell.CreateInputCell(image.CommandOption ?? string.Empty, "commandoption_" + id);
                    default:
                        // whether the option is used: a check box that the page sends as "enabledcommandoption_" and the image's id
                        SSCTableCell enabled = SSCTableCell.CreateCheckTextCell(string.Empty);
                        enabled.name = "enabledcommandoption_" + id;
                        enabled.value = "true";
                        enabled.selected = image.EnabledCommandOption;
                        return enabled;
                }
            }
        }
    }
}
