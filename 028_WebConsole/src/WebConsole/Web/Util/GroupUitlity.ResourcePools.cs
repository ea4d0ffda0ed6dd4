/*
 * Builds the group detail's resource pool table: it asks the group manager for the group's pools,
 * wraps them in a private three-column model and lets SSCUtility build the view.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public static partial class GroupUitlity
    {
        /// <summary>The resource pools assigned to the group: name, kind, description.</summary>
        public static SSCTableView InitResourcePoolList(Guid groupId, Page page)
        {
            IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            // Only the keys of the returned dictionary are kept; the estimated values are not
            // shown.
            List<ResourcePoolCompound> pools = new List<ResourcePoolCompound>(groupManager.EnumerateResourcePoolwithEstimated(groupId).Keys);
            ResourcePoolListTableModel model = new ResourcePoolListTableModel();
            // Rows and ids are parallel arrays in the same order. Ids use the "N" form, 32 hex
            // digits with no hyphens.
            model.SetObjects(pools.ToArray(), pools.ConvertAll(p => p.Identifier.ToString("N")).ToArray());
            return SSCUtility.CreateSSCTableView(model);
        }

        private class ResourcePoolListTableModel : SSCTableModel
        {
            public ResourcePoolListTableModel() : base(3)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                ResourcePoolCompound pool = (ResourcePoolCompound)obj;
                // Column 0 shows the name, column 1 the pool type's ToString text, and any other
                // column the description, with null shown as empty. Every column sorts by its
                // text.
                SSCTableCell cell = SSCTableCell.CreateTextCell(column == 0 ? pool.Name : column == 1 ? pool.ResourcePoolType.ToString() : pool.Description ?? string.Empty);
                cell.SetSortValue(cell.text);
                return cell;
            }
        }
    }
}
