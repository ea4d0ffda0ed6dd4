using System.Collections.Generic;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The policy pages' lists (Control perspective).</summary>
    public static partial class PolicyUtility
    {
        /// <summary>
        /// One row a policy (its id the row's): its name, opening the policy's settings, its description and
        /// its kind (a group's policy or a standard one); sorted by name.
        /// </summary>
        public static SSCTableView InitPolicyListTable(PolicyCollection policies, int columnCount)
        {
            List<string> rowIds = new List<string>();
            foreach (Policy policy in policies)
            {
                rowIds.Add(policy.Identifier.ToString("N"));
            }
            PolicyListTableModel model = new PolicyListTableModel(columnCount);
            model.SetObjects(new List<Policy>(policies).ToArray(), rowIds.ToArray());
            model.Sort(0, true);
            return SSCUtility.CreateSSCTableView(model);
        }

        private class PolicyListTableModel : SSCTableModel
        {
            public PolicyListTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                Policy policy = (Policy)obj;
                switch (column)
                {
                    case 0:
                        // As the policy's handling pages open it: its id, and the policy node it is listed under.
                        string parameters = "'action':'showdetail','id':'" + policy.Identifier.ToString("N") + "','policynodeid':'"
                            + WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(WebConsole.Perspective.Resource.ControlTreeNodeType.PolicyNode).ToString("N") + "'";
                        return SSCTableCell.CreateLinkCell(policy.Name,
                            "javascript:openSettingView('Control/PolicySetting.aspx','Control/Action/PolicySettingAction.aspx',{parameters:{"
                            + parameters + "},actionParameters:{" + parameters + "}});");
                    case 1:
                        return SSCTableCell.CreateTextCell(policy.Description);
                    default:
                        return SSCTableCell.CreateTextCell(policy.Type == PolicyType.LogicalGroup ? Resources.Messages.Text_Group : Resources.Messages.Text_Standard);
                }
            }
        }
    }
}
