using System;
using System.Collections.Generic;
using Resources;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>A group's hosts and pool: their rows' ids, the machines of the hosts selected, the pool groups of a machine.</summary>
    public static partial class GroupUitlity
    {
        /// <summary>The row ids of the hosts: their definitions' identifiers.</summary>
        public static string[] GetHostRowIds(HostInformation[] hosts)
        {
            return Array.ConvertAll(hosts ?? new HostInformation[0], host => host.serverDefinition.Identifier.ToString("N"));
        }

        /// <summary>The machine ids of a comma-separated list.</summary>
        public static List<Guid> GetSelectedMachinelist(string selected)
        {
            return new List<Guid>(SSCUtility.StringToGuidArray(selected));
        }

        /// <summary>The machines of the hosts selected (a comma-separated list of host ids); a host with no machine gives none.</summary>
        public static List<Guid> GetSelectedMachineId(string selected)
        {
            List<Guid> machineIds = new List<Guid>();
            Guid[] hostIds = SSCUtility.StringToGuidArray(selected);
            if (hostIds.Length == 0)
            {
                return machineIds;
            }
            IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
            foreach (ServerDefinition host in groupManager.QueryHosts(hostIds) ?? new ServerDefinition[0])
            {
                if (host != null && host.MachineId != Guid.Empty)
                {
                    machineIds.Add(host.MachineId);
                }
            }
            return machineIds;
        }

        /// <summary>The groups, one row each (its id the group's): name and description.</summary>
        public static SSCTableView InitGroupListTable(ServerGroupCollection groups)
        {
            List<string> rowIds = new List<string>();
            List<ServerGroup> list = new List<ServerGroup>();
            foreach (ServerGroup group in groups ?? new ServerGroupCollection())
            {
                list.Add(group);
                rowIds.Add(group.Identifier.ToString("N"));
            }
            ServerGroupTableModel model = new ServerGroupTableModel();
            model.SetObjects(list.ToArray(), rowIds.ToArray());
            return SSCUtility.CreateSSCTableView(model, list.Count);
        }

        /// <summary>The text of where a setting comes from.</summary>
        public static string GetProfileSourceToString(ProfileSource source)
        {
            switch (source)
            {
                case ProfileSource.Model:
                    return Messages.Text_Model;
                case ProfileSource.Group:
                    return Messages.Text_Group;
                case ProfileSource.Host:
                    return Messages.Text_Host;
                case ProfileSource.Scenario:
                    return Messages.Text_Scenario;
                default:
                    return Messages.Text_Unknown;
            }
        }

        private class ServerGroupTableModel : SSCTableModel
        {
            public ServerGroupTableModel() : base(2)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                ServerGroup group = (ServerGroup)obj;
                SSCTableCell cell = SSCTableCell.CreateTextCell(column == 0 ? group.Name : group.Description);
                cell.SetSortValue(cell.text);
                return cell;
            }
        }
    }
}
