using System;
using System.Collections;
using System.Web;
using Resources;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Texts and images of the software kinds (ScenarioType), and a file deployment's permissions as the pages send them.</summary>
    public static partial class ScenarioUtility
    {
        public static string GetSoftwareType(ScenarioType type)
        {
            return GetSoftwareType(type, false);
        }

        /// <summary>
        /// A template's clone kind (in its short form when shortening), else the software's kind:
        /// OS image, application and update, backup, restore, script, deployed file, other.
        /// As ssc's create template types them, a disk clone template has the FullClone flag and
        /// a full clone template none of the clone flags.
        /// </summary>
        public static string GetSoftwareType(ScenarioType type, bool shortening)
        {
            if ((type & ScenarioType.Template) != 0)
            {
                string kind = (type & ScenarioType.FullClone) != 0 ? "DiskClone"
                    : (type & ScenarioType.LinkedClone) != 0 ? "LinkedClone"
                    : (type & ScenarioType.HardwareProfileClone) != 0 ? "HWProfileClone" : "FullClone";
                return Messages.ResourceManager.GetString("Text_TemplateType_" + kind + (shortening ? "_Shortening" : ""));
            }
            if ((type & ScenarioType.IncludeOSImage) != 0)
            {
                return Messages.TreeNode_Resource_OsImage;
            }
            if ((type & (ScenarioType.Application | ScenarioType.Update)) != 0)
            {
                return Messages.TreeNode_Resource_AppUpdate;
            }
            if ((type & ScenarioType.Backup) != 0)
            {
                return Messages.Text_Backup;
            }
            if ((type & ScenarioType.Restore) != 0)
            {
                return Messages.Text_Restore;
            }
            if ((type & (ScenarioType.Script | ScenarioType.LocalScript)) != 0)
            {
                return Messages.TreeNode_Resource_Script;
            }
            if ((type & ScenarioType.DeployFile) != 0)
            {
                return Messages.Text_DeployFile;
            }
            return Messages.Text_Other;
        }

        /// <summary>The image of the software's kind, in the order GetSoftwareType names the kinds.</summary>
        public static string GetScenarioImage(ScenarioType type)
        {
            if ((type & ScenarioType.Template) != 0)
            {
                return Images.Img_Template;
            }
            if ((type & ScenarioType.IncludeOSImage) != 0)
            {
                return Images.Img_OSImage;
            }
            if ((type & (ScenarioType.Application | ScenarioType.Update)) != 0)
            {
                return Images.Img_AppUpdate;
            }
            if ((type & (ScenarioType.Backup | ScenarioType.Restore)) != 0)
            {
                return Images.Img_BackupImage;
            }
            if ((type & (ScenarioType.Script | ScenarioType.LocalScript)) != 0)
            {
                return Images.Img_Category_Script;
            }
            if ((type & ScenarioType.DeployFile) != 0)
            {
                return Images.Img_Category_File;
            }
            return Images.Img_Software;
        }

        /// <summary>The deployment's folder, account and permissions under the names the file settings page reads and sends.</summary>
        public static void GetDeployPermission(DeployFilePermission permission, Hashtable table)
        {
            table["deployfolder"] = permission.DeployPath ?? string.Empty;
            table["username"] = permission.UserName ?? string.Empty;
            table["filepermission"] = permission.FilePermission;
            table["directorypermission"] = permission.DirectoryPermission;
        }

        /// <summary>
        /// Takes the deployment's folder, account and permissions from the request, under the
        /// names GetDeployPermission gives them; the target is set unless it is Guid.Empty.
        /// </summary>
        public static void SetDeployPermission(DeployFilePermission permission, Guid targetId)
        {
            HttpRequest request = HttpContext.Current.Request;
            permission.DeployPath = request["deployfolder"];
            permission.UserName = request["username"];
            permission.FilePermission = SSCUtility.ParseStringToInt(request["filepermission"]);
            permission.DirectoryPermission = SSCUtility.ParseStringToInt(request["directorypermission"]);
            if (targetId != Guid.Empty)
            {
                permission.TargetId = targetId;
            }
        }
    }
}
