/*
 * Answers the main page's tree requests with JSON built from the default tree view. A plain
 * request returns the whole tree. It first re-initialises the view when asked to, when the view is
 * uninitialised or destroyed, or when the session flags a browser refresh. An auto-refresh request
 * instead re-initialises the view, compares the old tree with the new one and returns only the
 * changes. In both paths the selected node id lives in session under selectedTreeNodeId and is
 * copied into the tree's selected field before serialising.
 */
using System;
using System.Collections.Generic;

using WebConsole.Serialize;
using WebConsole.Web;
using WebConsole.Plugins;
using WebConsole.Web.Util;
using System.Collections;
using System.Web;

public partial class Common_MainPage_Action_BodyAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DefaultTreeView view = SSCUtility.GetDefaultTreeView();
        
        // Read as a string, so only the exact text "true" forces Init; a missing value leaves the
        // view as it is.
        string borserRefresh = Session["BroswerRefresh"] as string;

        // Returns early so the full tree is not written as well; the auto-refresh response carries
        // only the diff.
        if (Request["action"] == "AutoRefreshTree")
        {
           
             AutoRefreshTree(view);      
             return;
        }
        

        // In these cases Init runs before TreeModel is read; otherwise the existing tree model is
        // returned unchanged.
        if (Request["action"] == "RefreshTree" || view.Status == PerspectiveStatus.UnInitialize || view.Status == PerspectiveStatus.Destroy || borserRefresh=="true")
        {
            view.Init();
            ReturnTree(view);
        }
        else
        {
            ReturnTree(view);
        }
   }

    private void ReturnTree(DefaultTreeView defaultTreeView)
    {
        SSCTree tree = (SSCTree)defaultTreeView["TreeModel"];
        SelectTreeNode(tree);
        ReturnTreeModel(tree);
    }

    private void AutoRefreshTree(DefaultTreeView defaultTreeView)
    {
        //デフォルトビューのツリーをみつける
        SSCTree oldTree = (SSCTree)defaultTreeView["TreeModel"];
        // Captured before SetSelectedNode can move the session selection, so the later check can
        // tell whether the client's selection changed.
        string selectedNodeId = Session["selectedTreeNodeId"] as string;
        defaultTreeView.Init();
        SSCTree newTree = (SSCTree)defaultTreeView["TreeModel"];
        List<SSCTreeUpdateNode> updateNodeList = SSCTree.GetTreeDiffInfo(oldTree, newTree);
        // Runs before SelectTreeNode, which reads the session id this call may move. It searches
        // the old tree, since deleted nodes are gone from the new one.
        SetSelectedNode(updateNodeList, oldTree);
        SelectTreeNode(newTree);

        Hashtable hashtable = new Hashtable();
        hashtable.Add("treediff", updateNodeList);
        hashtable.Add("timeoutprocess", Request["timeoutprocess"]);
        // selectednode is sent only when nothing was selected before or the resolved selection
        // differs, as happens after a deleted entry moved it.
        if (string.IsNullOrEmpty(selectedNodeId) || (!selectedNodeId.Equals(newTree.selected)))
        {
            hashtable.Add("selectednode", newTree.selected);
        }

        //新たなツリーをレスポンスに返す
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(hashtable));
    }
    /// <summary>
    /// 選択されたノードが削除されたら、一つ後ろのノードを選択される
    /// </summary>
    /// <param name="updatedNodes"></param>
    private void SetSelectedNode(List<SSCTreeUpdateNode> updatedNodes , SSCTree oldTree)
    {
        // There is nothing to adjust when no node is selected or the selected id no longer exists
        // in the old tree.
        string selectedNodeId = Session["selectedTreeNodeId"] as string;
        if (string.IsNullOrEmpty(selectedNodeId)) return;
        SSCTreeNode selectedNode = oldTree.GetTreeNodeById(selectedNodeId);
        if (selectedNode == null) return;

        // Filled by getParentsChain with ids from the selected node's chain. The chain is searched
        // for deleted entries, and the entry after a deleted one becomes the new selection.
        List<String> selectedParentsIdChain = new List<string>();
        selectedNode.getParentsChain(selectedParentsIdChain);

        var deletedParentId = string.Empty;
        var selectedNodeMoved = false;

        // Keeps the last deleted chain entry met in list order. Stops as soon as an added subtree
        // contains the selected id, because then the node was moved, not lost.
        foreach (var node in updatedNodes)
        {
            if (node.NodeType == SSCTreeUpdateNodeType.Deleted && selectedParentsIdChain.Contains(node.id))
            {
                deletedParentId = node.id;
            }

            //added to check whether selected node is moved to another location
            else if (node.NodeType == SSCTreeUpdateNodeType.Added && isSelectedNodeMoved(selectedNodeId, node))
            {
                selectedNodeMoved = true;
                break;
            }
        }

        // Example: with chain [a, b, c], b deleted and no move found, the session selection
        // becomes c.
        if (!selectedNodeMoved && !deletedParentId.Equals(string.Empty))
        {
            int indexDeletedParentId = selectedParentsIdChain.IndexOf(deletedParentId);
            Session["selectedTreeNodeId"] = selectedParentsIdChain[indexDeletedParentId + 1];
        }
    }

    /// <summary>
    /// Depth-first search through the added node and its descendants for the old selected id,
    /// stopping at the first match.
    /// </summary>
    private bool isSelectedNodeMoved(string oldSelectedNodeId, SSCTreeNode addedNodes)
    {
        //found selected node
        if (oldSelectedNodeId == addedNodes.id)
            return true;

        var result = false;
        for (int i = 0; i < addedNodes.children.Count; i++)
        {
            SSCTreeNode childNode = addedNodes.children[i] as SSCTreeNode;
            result = isSelectedNodeMoved(oldSelectedNodeId, childNode);
            if (result == true)
            {
                break;
            }
        }

        return result;
    }
    

    /// <summary>
    /// isOpenOtherObjectDetail is echoed from the request and is null when the client does not send
    /// it.
    /// </summary>
    private void ReturnTreeModel(SSCTree tree)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("tree", tree);
        hashtable.Add("isOpenOtherObjectDetail", Request["isOpenOtherObjectDetail"]);
        //ツリーをレスポンスに返す
        Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(hashtable));
    }

    /// <summary>
    /// Chooses the id in this order: a non-empty treeNodeId request value as given, then the
    /// session id if this tree still holds it, else the root node id.
    /// </summary>
    private void SelectTreeNode(SSCTree tree)
    {
        string treeNodeId = null;
        if (!string.IsNullOrEmpty(Request["treeNodeId"]))
        {
            treeNodeId = Request["treeNodeId"];
        }
        else
        {
            treeNodeId = Session["selectedTreeNodeId"] as string;
            if(string.IsNullOrEmpty(treeNodeId))
            {
                treeNodeId = tree.rootnode.id;
            }
            else
            {
                SSCTreeNode node = tree.GetTreeNodeById(treeNodeId) as SSCTreeNode;
                if (node == null)
                {
                    treeNodeId = tree.rootnode.id;
                }
            }
        }

        // The chained assignment puts the same id in the tree for serialisation and in session for
        // later requests.
        Session["selectedTreeNodeId"] =
            tree.selected = treeNodeId;
    }
}
