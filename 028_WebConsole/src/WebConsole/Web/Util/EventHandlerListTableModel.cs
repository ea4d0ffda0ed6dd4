using System.Globalization;
using Resources;
using WebConsole.Serialize;
using ZenvoNor.DataAccess;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The actions a policy's event handler orders, one row each (null: a blank row): the action
    /// chosen among all (none for a blank row), the condition after the previous action (none for
    /// the first row), and the row the handler goes on at (1 to the row limit, or none). The boxes
    /// of a row are named by its index from the first row's (actioncombobox0, actioncondition0,
    /// actionlabel0, ...), as the page posts them back.
    /// </summary>
    public class EventHandlerListTableModel : SSCTableModel
    {
        private readonly PolicyActionOrder[] allActions;
        private readonly int maxRowNum;
        private readonly int firstRowIndex;
        private int row = -1;

        /// <summary>The stored conditions, in the order of their texts in the condition box.</summary>
        private static readonly string[] Conditions = { "PRE_REGISTRATION_ENDS", "SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY", "SERIAL_PRE_REGISTRATION_ENDS_NORMALLY" };

        public EventHandlerListTableModel(PolicyActionOrder[] allActions, int maxRowNum, int firstRowIndex)
            : base(3)
        {
            this.allActions = allActions;
            this.maxRowNum = maxRowNum;
            this.firstRowIndex = firstRowIndex;
        }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            if (column == 0)
            {
                row++;
            }
            int index = firstRowIndex + row;
            PolicyActionOrder order = obj as PolicyActionOrder;
            SSCMenu menu = new SSCMenu();
            switch (column)
            {
                case 0:
                    menu.id = "actioncombobox" + index;
                    AddItem(menu, string.Empty, Messages.Text_NoneId, order == null);
                    foreach (PolicyActionOrder action in allActions)
                    {
                        AddItem(menu, action.PolicyAction.Identifier.ToString("N"), action.PolicyAction.Description,
                            order != null && order.PolicyAction.Description == action.PolicyAction.Description);
                    }
                    break;
                case 1:
                    menu.id = "actioncondition" + index;
                    string condition = order == null ? null : order.PolicyAction.Condition;
                    if (index == 0)
                    {
                        AddItem(menu, string.Empty, string.Empty, true);
                        break;
                    }
                    string[] texts = { Messages.Text_Condition_Completed, Messages.Text_Condition_Failed, Messages.Text_Condition_Success };
                    for (int i = 0; i < texts.Length; i++)
                    {
                        AddItem(menu, texts[i], texts[i], Conditions[i] == condition || (string.IsNullOrEmpty(condition) && i == texts.Length - 1));
                    }
                    break;
                default:
                    menu.id = "actionlabel" + index;
                    int label;
                    string selected = order != null && int.TryParse(order.PolicyAction.ConditionLabel, out label) ? (label + 1).ToString(CultureInfo.InvariantCulture) : string.Empty;
                    AddItem(menu, string.Empty, string.Empty, selected.Length == 0);
                    for (int i = 1; i <= maxRowNum; i++)
                    {
                        string number = i.ToString(CultureInfo.InvariantCulture);
                        AddItem(menu, number, number, number == selected);
                    }
                    break;
            }
            SSCTableCell cell = new SSCTableCell();
            cell.type = SSCTableCellType.combox;
            cell.menu = menu;
            return cell;
        }

        private static void AddItem(SSCMenu menu, string action, string name, bool selected)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.action = action;
            item.name = name;
            item.selected = selected;
            menu.Add(item);
        }
    }
}
