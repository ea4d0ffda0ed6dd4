using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

/// <summary>
/// A dependency setting (Operating/Dependency.aspx, opened from the edit icon of the dependency list,
/// DependencyListAction): its name and the operations it is enabled for, orders automatically and weakly
/// (save: UpdateDependencySetting, as ssc dependency update-setting), and its dependencies between hosts
/// (adddependency and deletedependency: CreateServerDependency and DeleteServerDependency, as ssc
/// dependency add and delete), the hosts chosen from the groups and hosts (EnumerateGroupAndHost).
/// Each answers the setting as read back.
/// </summary>
public partial class Operating_Action_DependencyAction : SSCPage
{
    /// <summary>The operations in the list's order, with the names the form sends for them.</summary>
    private static readonly string[] OperationNames = { "startup", "shutdown", "reboot", "evacuate" };
    private static readonly DependencyOperationType[] Operations =
        { DependencyOperationType.Startup, DependencyOperationType.Shutdown, DependencyOperationType.Reboot, DependencyOperationType.Evacuate };

    protected void Page_Load(object sender, EventArgs e)
    {
        IEnvironmentSettingManager environmentManager = SSCUtility.GetManagerByType(typeof(IEnvironmentSettingManager).Name) as IEnvironmentSettingManager;
        Guid settingId = SSCUtility.StringToGuid(Request["id"]);
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "save":
                DependencySetting setting = environmentManager.GetDependencySettingById(settingId);
                setting.Name = Request["dependname"];
                setting.Enabled = ReadOperations("enabled");
                setting.AutoDependency = ReadOperations("auto");
                setting.WeakDependency = ReadOperations("weak");
                environmentManager.UpdateDependencySetting(setting);
                break;
            case "adddependency":
                ServerDependency dependency = new ServerDependency();
                dependency.DependencySettingId = settingId;
                dependency.SourceId = SSCUtility.StringToGuid(Request["sourcehost"]);
                dependency.DestinationId = SSCUtility.StringToGuid(Request["destinationhost"]);
                environmentManager.CreateServerDependency(new ServerDependency[] { dependency });
                break;
            case "deletedependency":
                if (!string.IsNullOrEmpty(Request["deleteids"]))
                {
                    environmentManager.DeleteServerDependency(SSCUtility.StringToGuidArray(Request["deleteids"]));
                }
                break;
            case "show":
                break;
            default:
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
        }
        AddDependencySetting(serializerData, environmentManager, settingId);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>The operations checked under the name (each sends its operation's name).</summary>
    private DependencyOperationType ReadOperations(string name)
    {
        DependencyOperationType operations = DependencyOperationType.None;
        List<string> checkedNames = new List<string>(SSCUtility.StringSplit(Request[name]));
        for (int i = 0; i < OperationNames.Length; i++)
        {
            if (checkedNames.Contains(OperationNames[i]))
            {
                operations |= Operations[i];
            }
        }
        return operations;
    }

    /// <summary>The operations as a value each, for the checkboxes named "name.operation".</summary>
    private static Hashtable ShowOperations(DependencyOperationType operations)
    {
        Hashtable shown = new Hashtable();
        for (int i = 0; i < OperationNames.Length; i++)
        {
            shown.Add(OperationNames[i], (operations & Operations[i]) == Operations[i]);
        }
        return shown;
    }

    /// <summary>The setting's path, name and operations, its dependencies, and the menus of groups and hosts to add one.</summary>
    private void AddDependencySetting(Hashtable serializerData, IEnvironmentSettingManager environmentManager, Guid settingId)
    {
        DependencySetting setting = environmentManager.GetDependencySettingById(settingId);
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["rootId"],
            Resources.Messages.MenuItem_Dependency, "javascript:openSettingView('Operating/DependencyList.aspx');",
            setting.Name));
        serializerData.Add("dependname", setting.Name);
        serializerData.Add("enabled", ShowOperations(setting.Enabled));
        serializerData.Add("auto", ShowOperations(setting.AutoDependency));
        serializerData.Add("weak", ShowOperations(setting.WeakDependency));

        List<ServerDependency> dependencies = new List<ServerDependency>(environmentManager.EnumerateServerDependency(settingId) ?? new ServerDependency[0]);
        List<string> ids = dependencies.ConvertAll(d => SSCUtility.GuidToString(d.Identifier));
        ServerDependencyTableModel model = new ServerDependencyTableModel(2);
        model.SetObjects(dependencies.ToArray(), ids.ToArray());
        SSCTableView tableView = SSCUtility.CreateSSCTableView(model);
        tableView.tableModel.Sort(0, true);
        serializerData.Add("serverdependencytable", tableView);

        SSCNode[] nodes = environmentManager.EnumerateGroupAndHost() ?? new SSCNode[0];
        serializerData.Add("sourcehost", CreateGroupAndHostMenu("sourcehost", nodes));
        serializerData.Add("destinationhost", CreateGroupAndHostMenu("destinationhost", nodes));
    }

    /// <summary>The groups and hosts, each by its path as the dependencies name their hosts; the groups shown, not chosen.</summary>
    private static SSCMenu CreateGroupAndHostMenu(string id, SSCNode[] nodes)
    {
        SSCMenu menu = new SSCMenu();
        menu.id = id;
        Action<SSCNode> add = null;
        add = node =>
        {
            SSCMenuItem item = new SSCMenuItem();
            item.id = SSCUtility.GuidToString(node.Identifier);
            item.action = item.id;
            item.name = string.Join("/", node.FullPath ?? new string[] { node.Name });
            item.enable = node.IsEnable;
            menu.Add(item);
            foreach (SSCNode child in node.ChildNodes ?? new SSCNode[0])
            {
                add(child);
            }
        };
        foreach (SSCNode node in nodes)
        {
            add(node);
        }
        return menu;
    }

    /// <summary>A dependency: the host that depends (source) and the host it depends on (destination), by their paths.</summary>
    private class ServerDependencyTableModel : SSCTableModel
    {
        public ServerDependencyTableModel(int columnCount) : base(columnCount) { }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            ServerDependency dependency = obj as ServerDependency;
            SSCTableCell cell = SSCTableCell.CreateTextCell(column == 0 ? dependency.SourcePath : dependency.DestinationPath);
            cell.SetSortValue(cell.text);
            return cell;
        }
    }
}
