/*
 * Builds the tree model for the Control view: a root node with five children for license, user
 * management, policy, link manager and options, added in that order. Each node is made by
 * NodeMaker for ViewType.ControlView under a key string. Its id is the value
 * ControlTreeNodeUtility returns for its ControlTreeNodeType, formatted with the "N" specifier,
 * and its label comes from the localized message resources. The assembled root is passed to the
 * inherited NodeFilter before it is wrapped in a new SSCTree and returned, so the returned tree
 * reflects whatever NodeFilter changes on the root.
 */
using System.Web.Security;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using WebConsole.Business;
using WebConsole.EntityAdapter;
using WebConsole.Perspective.Resource;
using WebConsole.Perspective.Common;
using WebConsole.Plugins;
using WebConsole.Web.Util;

/// <summary>
/// Control画面のツリー情報(JSONのObjecmodel)の生成、提供を担います。
/// </summary>
public class ControlTreeNodeProvider : SSCTreeNodeProvider
{
    public override WebConsole.Serialize.SSCTree CreateTree() {

        // ルートノード生成
        WebConsole.Serialize.SSCTreeNode rootnode = NodeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ControlView, "Root");
        // The root's own id comes from ControlTreeNodeType.RootNode in the same way as its
        // children's ids, so every node in this tree is identified by its node type rather than by
        // its key string.
        rootnode.id = WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(
            WebConsole.Perspective.Resource.ControlTreeNodeType.RootNode
            ).ToString("N");
        rootnode.text = Resources.Messages.TreeNode_Control_Root;

        // 子ノード生成
        WebConsole.Serialize.SSCTreeNode licensenode = NodeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ControlView, "License");
        licensenode.id = WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(
            WebConsole.Perspective.Resource.ControlTreeNodeType.LicenseNode
            ).ToString("N");
        licensenode.text = Resources.Messages.TreeNode_Control_License;
        rootnode.Add(licensenode);

        WebConsole.Serialize.SSCTreeNode authnode = NodeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ControlView, "UserManager");
        authnode.id = WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(
            WebConsole.Perspective.Resource.ControlTreeNodeType.UserNode
            ).ToString("N");
        authnode.text = Resources.Messages.TreeNode_Control_Usermgr;
        rootnode.Add(authnode);

        WebConsole.Serialize.SSCTreeNode policynode   =NodeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ControlView, "Policy");
        policynode.id = WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(
            WebConsole.Perspective.Resource.ControlTreeNodeType.PolicyNode
            ).ToString("N"); 
        policynode.text = Resources.Messages.TreeNode_Control_Policy;
        rootnode.Add(policynode);

        // This child is keyed "LinkManager" but takes its id from
        // ControlTreeNodeType.SubSystemNode, and the "Options" child below uses EnvironmentNode,
        // so key and id type are not named alike for these two nodes.
        WebConsole.Serialize.SSCTreeNode groupnode = NodeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ControlView, "LinkManager");
        
        groupnode.id = WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(
            WebConsole.Perspective.Resource.ControlTreeNodeType.SubSystemNode
            ).ToString("N");
        groupnode.text = Resources.Messages.TreeNode_Control_LinkManager;
        rootnode.Add(groupnode);

        WebConsole.Serialize.SSCTreeNode optionsnode = NodeMaker.CreateTreeNode(ZenvoNor.DataAccess.ViewType.ControlView, "Options");
        optionsnode.id = WebConsole.Perspective.Resource.ControlTreeNodeUtility.GetNodeIdByType(
            WebConsole.Perspective.Resource.ControlTreeNodeType.EnvironmentNode
            ).ToString("N");
        optionsnode.text = Resources.Messages.TreeNode_Control_Options;
        rootnode.Add(optionsnode);

        // 不要なノードの除外
        this.NodeFilter(rootnode);

        WebConsole.Serialize.SSCTree tree = new WebConsole.Serialize.SSCTree();
        tree.rootnode = rootnode;
        return tree;
    }
}
