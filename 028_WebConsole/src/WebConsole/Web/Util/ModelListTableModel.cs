/*
 * Turns ServerGroup objects into table cells for a model list, one call per row and column, with
 * the column count passed to the SSCTableModel base. The page is used only to read localized type
 * names, and the stored group id is written into every row's edit link.
 */
using System;
using System.Web;

using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util {
    public class ModelListTableModel : WebConsole.Serialize.SSCTableModel
    {
        private SSCPage page;
        private Guid groupIdenfifier;

        public ModelListTableModel(SSCPage page, Guid groupId, int columnCount) : base(columnCount) {
            this.page = page;
            this.groupIdenfifier = groupId;
        }

        /// <summary>
        /// Picks the Messages resource for VMServer, VM or Physical; any other type value gets the
        /// ModelType_Unknown text.
        /// </summary>
        private string getServerGroupTypeToString(ServerGroupType groupType) {
            if (groupType.Equals(ServerGroupType.VMServer)) {
                return (string)page.GetGlobalResourceObject("Messages", "ModelType_VMServer");
            } else if (groupType.Equals(ServerGroupType.VM)) {
                return (string)page.GetGlobalResourceObject("Messages", "ModelType_VM");
            } else if (groupType.Equals(ServerGroupType.Physical)) {
                return (string)page.GetGlobalResourceObject("Messages", "ModelType_Physical");
            } else {
                return (string)page.GetGlobalResourceObject("Messages", "ModelType_Unknown");
            }
        }

        #region ListTableModel Members

        public override WebConsole.Serialize.SSCTableCell ConvertToCell(Object obj, int column)
        {
            WebConsole.Serialize.SSCTableCell cell = new WebConsole.Serialize.SSCTableCell();
            // An object that is not a ServerGroup gives null here and throws in columns 0 to 3;
            // any column outside 0 to 3 returns an empty cell.
            ServerGroup group = obj as ServerGroup;

            switch (column) {
                case 0:
                    cell.text = group.Name;
                    cell.type = "text";
                    cell.SetSortValue(cell.text);
                    break;

                case 1:
                    cell.text = getServerGroupTypeToString(group.Type);
                    cell.type = "text";
                    cell.SetSortValue(cell.text);
                    break;

                case 2:
                    cell.text = group.Priority.ToString();
                    cell.type = "number";
                    // The sort value is the numeric Priority itself, not its text.
                    cell.SetSortValue(group.Priority);
                    break;

                case 3:
                    cell.type = "image";
                    cell.src = Resources.Images.Img_Property;
                    cell.alt = Resources.Messages.Text_Property;
                    cell.isTextOnRight = "true";
                    // Builds a script call from two page paths and an object literal. The ids use
                    // the Guid N format of 32 hex digits without hyphens; the parameters carry
                    // both the row id and the owning group id, and actionParameters carries only
                    // the row id.
                    cell.onclick = "javascript:openSettingView('Operating/GeneralModelSetting.aspx','Operating/Action/GeneralModelSettingAction.aspx'," +
                                                    "{parameters:{'action':'edit','id':'" + group.Identifier.ToString("N") +
                                                    "','groupid':'" + this.groupIdenfifier.ToString("N") + "'}" + "," +
                                                    "actionParameters:{'action':'edit','id':'" + group.Identifier.ToString("N") + "'}})"; 
                    break;
            }

            return cell;
        }

        #endregion
    }
}
