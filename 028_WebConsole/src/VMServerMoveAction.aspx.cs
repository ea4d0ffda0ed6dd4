/*
 * Drives the dialog that moves virtual servers between data centers under the same virtual
 * manager. On "show" it looks up the current data center from the id request value and finds the
 * manager that owns it. It then writes JSON holding a node path, the current data center's name
 * and a one-level tree, whose root is that manager and whose children are the manager's other data
 * centers. On "move" it passes the selected host ids, the chosen parent data center and the
 * original one to IVMManager.MoveVMServers.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using System.ServiceModel;
using WebConsole.Perspective.Common;
using log4net;
using log4net.Core;

public partial class Virtual_Action_VMServerMoveAction : SSCPage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Unknown or missing actions write nothing to the response.
        switch (Request["action"])
        {
            case "show":
                InitPage();
                break;
            case "move":
                MoveVMSerevr();
                break;
            default:
                //Nothing To Do
                break;
        }
    }

    private void InitPage()
    {
        Hashtable serializerData = new Hashtable();
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], Resources.Messages.MenuItem_MoveVMServer, "javascript:return void(0);"));

        IPhysicalGroupManager service = (IPhysicalGroupManager)SSCUtility.GetManagerByType(typeof(IPhysicalGroupManager).Name);
        PhysicalGroup originalDataCenter = service.QueryResource(SSCUtility.StringToGuid(Request["id"]));
        serializerData.Add("originalDataCenter", originalDataCenter.Name);

        // The tree is built from the same PhysicalGroup so that its identifier can be left out of
        // the choices.
        SSCTree tree = CreateDataCenterTree(originalDataCenter);
        serializerData.Add("tree", tree);
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }


    private SSCTree CreateDataCenterTree(PhysicalGroup originalDataCenter)
    {
        IVMManager virtualManager = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
        Manager virtualCenter = virtualManager.GetVirtualManagerByDataCenterId(originalDataCenter.Identifier);
        SSCTreeNode rootNode = new SSCTreeNode();
        // The root is not a selectable data center. Its id is the empty Guid in the hyphen-free
        // "N" format, the same format the child ids use.
        rootNode.id = Guid.Empty.ToString("N");

        // The label falls back in order: IP address, host name, the URL as originally written,
        // then empty. For example, a manager with no IP but a host name is labelled by its host
        // name.
        if (virtualCenter.IpAddress != null && !string.IsNullOrEmpty(virtualCenter.IpAddress.ToString()))
        {
            rootNode.text = virtualCenter.IpAddress.ToString();
        }
        else if (!string.IsNullOrEmpty(virtualCenter.HostName))
        {
            rootNode.text = virtualCenter.HostName;
        }
        else if (virtualCenter.Url != null && virtualCenter.Url.OriginalString != null)
        {
            rootNode.text = virtualCenter.Url.OriginalString;
        }
        else
        {
            rootNode.text = string.Empty;
        }

        // Only manager types with a matching tree node type change this value. HyperVHost, Pim,
        // PowerControl and any other value keep Unknown for the icon lookup.
        NodeType type = NodeType.Unknown;
        switch (virtualCenter.Type)
        {
            case ManagerType.VirtualCenter:
                type = NodeType.VirtualCenter;
                break;
            case ManagerType.XenManager:
                type = NodeType.XenPoolMaster;
                break;
            case ManagerType.HyperVCluster:
                type = NodeType.HyperVCluster;
                break;
            case ManagerType.HyperVManager:
                type = NodeType.HyperVManager;
                break;
            case ManagerType.StandaloneEsxManager:
                type = NodeType.StandaloneEsxManager;
                break;
            case ManagerType.KvmManager:
                type = NodeType.KvmManager;
                break;
            case ManagerType.HyperVHost:
            case ManagerType.Pim:
            case ManagerType.PowerControl:
            default:
                break;
        }

        rootNode.icon = SSCTreeUtil.GetTreeResource(ViewType.VirtualView, type).TreeIcons["Normal"];
        rootNode.action = "javascript:void(0);";

        PhysicalGroupCollection dataCenterInfos = virtualManager.EnumerateDataCenterByManagerId(
            virtualCenter.Identifier);
        PhysicalGroup[] dataCenterGroupArray = dataCenterInfos.ToArray();
        // Sorting by Name before the loop fixes the order in which child nodes are added.
        SSCUtility.Sort(dataCenterGroupArray, "Name", false);

        foreach (PhysicalGroup dataCenter in dataCenterGroupArray)
        {
            // The current data center is skipped so that it cannot be picked as the move target.
            if (dataCenter.Identifier != originalDataCenter.Identifier)
            {
                CreateChildNode(rootNode, dataCenter);
            }
        }


        SSCTree ret = new SSCTree();
        ret.rootnode = rootNode;
        return ret;
    }

    /// <summary>
    /// 데이터 센터의 Sub Node(리스트)를 만든다.
    /// </summary>
    /// <param name="rootNode"></param>
    /// <param name="dataCenter"></param>
    private void CreateChildNode(SSCTreeNode rootNode, PhysicalGroup dataCenter)
    {
        SSCTreeNode node = new SSCTreeNode();
        node.id = dataCenter.Identifier.ToString("N");
        node.text = dataCenter.Name;
        node.icon = WebConsole.Perspective.Common.SSCTreeUtil.GetTreeResource(ViewType.VirtualView, NodeType.DataCenter).TreeIcons["Normal"];
        node.action = "javascript:void(0);";
        // The whole PhysicalGroup is carried as the node's Value alongside its id and name.
        node.Value = dataCenter;

        rootNode.Add(node);

    }

    private void MoveVMSerevr()
    {
        Guid[] hostIds = SSCUtility.StringToGuidArray(Request["selected"]);
        Guid newDataCenterId = SSCUtility.StringToGuid(Request["parentid"]);
        Guid oriDataCenterId = SSCUtility.StringToGuid(Request["originalParentId"]);

        // With no selected hosts the manager is never called, so an empty selection moves nothing.
        if (hostIds != null && hostIds.Length > 0)
        {
            IVMManager virtualManager = (IVMManager)SSCUtility.GetManagerByType(typeof(IVMManager).Name);
            virtualManager.MoveVMServers(hostIds, oriDataCenterId, newDataCenterId);
        }
    }
}
