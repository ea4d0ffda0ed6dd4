/*
 * Builds the VM server and datastore pickers and the snapshot table for the create image page.
 * GetVmServerListCombox asks the machine manager for the virtual manager over the given VM server,
 * then lists that manager's VM servers. GetVmfsListCombox asks the VM manager for the server's
 * datastores. Both build their items through ComboItem, so each item's id and action are the same
 * 32-digit "N" form of a Guid. InitSnapshotListTable pairs each snapshot with an "N" id and hands
 * both to a SnapshotListTableModel, which turns a snapshot into one cell per column.
 */
using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>Where a template's image is made (the create image page): the VM servers and datastores offered, the master VM's snapshots.</summary>
    public static partial class MachineUtility
    {
        /// <summary>The VM servers of the VM server's virtual manager (that one selected); the item's action is the VM server's id.</summary>
        public static SSCMenu GetVmServerListCombox(Guid vmServerId)
        {
            // The manager is looked up by its interface's type name. The as-cast yields null if
            // another type is registered under that name, and the next calls dereference it.
            IMachineManager manager = SSCUtility.GetManagerByType(typeof(IMachineManager).Name) as IMachineManager;
            SSCMenu combo = new SSCMenu();
            combo.id = "vmserverlistcombox";
            // Without a virtual manager the machine list stays null. The loop then runs over an
            // empty collection, which gives a menu with no items.
            Manager virtualManager = manager.GetVirtualManagerByVMServerMachineId(vmServerId);
            MachineDetailCollection machines = virtualManager == null ? null : manager.EnumerateMachineDetailByManagerId(virtualManager.Identifier);
            foreach (MachineDetail detail in machines ?? new MachineDetailCollection())
            {
                // MachineType is tested as a flag, so a machine whose type combines VMServer with
                // other bits is still listed. Details with no Machine are skipped.
                if (detail.Machine != null && (detail.Machine.Type & MachineType.VMServer) != 0)
                {
                    // Only the item whose id equals vmServerId is selected. If that server is not
                    // among the manager's machines, no item is selected.
                    combo.Add(ComboItem(detail.Machine.Identifier, detail.Machine.Name, detail.Machine.Identifier == vmServerId));
                }
            }
            return combo;
        }

        /// <summary>The datastores of the VM server (the first selected); the item's action is the datastore's id.</summary>
        public static SSCMenu GetVmfsListCombox(Guid vmServerId)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            SSCMenu combo = new SSCMenu();
            combo.id = "vmfslistcombox";
            // A null result from the manager is treated as no datastores.
            foreach (DatastoreDetail datastore in manager.EnumerateDatastoreDetailByVMServerMachineId(vmServerId) ?? new DatastoreDetail[0])
            {
                if (datastore.Datastore != null)
                {
                    // An item is selected only while menuitems is null or empty, which is the
                    // datastore added first. With datastores A, B and C, A is selected and B and C
                    // are not.
                    combo.Add(ComboItem(datastore.Datastore.Identifier, datastore.Datastore.Name, combo.menuitems == null || combo.menuitems.Length == 0));
                }
            }
            return combo;
        }

        /// <summary>The snapshots, one row each (its id the row's): current, name, created, description.</summary>
        public static SSCTableView InitSnapshotListTable(Snapshot[] snapshots, int columnCount)
        {
            // A null array becomes empty, so the table is built with no rows instead of failing.
            snapshots = snapshots ?? new Snapshot[0];
            List<string> rowIds = new List<string>();
            foreach (Snapshot snapshot in snapshots)
            {
                // Row ids use the "N" format, 32 hex digits without hyphens, and stay in the same
                // order as the snapshots passed to SetObjects.
                rowIds.Add(snapshot.Identifier.ToString("N"));
            }
            SnapshotListTableModel model = new SnapshotListTableModel(columnCount);
            model.SetObjects(snapshots, rowIds.ToArray());
            return SSCUtility.CreateSSCTableView(model);
        }

        /// <summary>
        /// Shared item builder. Id and action both carry the "N" form of id, so a selection posts
        /// back the same string that identifies the machine or datastore.
        /// </summary>
        private static SSCMenuItem ComboItem(Guid id, string name, bool selected)
        {
            SSCMenuItem item = new SSCMenuItem();
            item.id = id.ToString("N");
            item.action = item.id;
            item.name = name;
            item.enable = true;
            item.selected = selected;
            return item;
        }

        /// <summary>
        /// Table model whose ConvertToCell maps one snapshot and a column index to a cell.
        /// </summary>
        private class SnapshotListTableModel : SSCTableModel
        {
            public SnapshotListTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                Snapshot snapshot = (Snapshot)obj;
                switch (column)
                {
                    case 0:
                        // Only the current snapshot gets the image cell labelled with the
                        // "current" text. Every other snapshot gets an empty text cell, so the
                        // column stays aligned.
                        return snapshot.Current ? SSCTableCell.CreateImageCell(Resources.Images.Img_Snapshot_Current, Resources.Messages.Text_Current) : SSCTableCell.CreateTextCell("");
                    case 1:
                        return SSCTableCell.CreateTextCell(snapshot.Name);
                    case 2:
                        return SSCTableCell.CreateDateTimeCell(snapshot.CreateTime);
                    // Column 3, the description, and also any higher column when columnCount is
                    // more than four.
                    default:
                        return SSCTableCell.CreateTextCell(snapshot.Description);
                }
            }
        }
    }
}
