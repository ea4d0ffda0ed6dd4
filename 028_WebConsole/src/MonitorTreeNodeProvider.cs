/*
 * Builds the navigation tree for the monitoring view: one root node with six child nodes under it
 * (dashboard, operating log, job history, event history, event exclusion list and SSC link
 * management). Each node comes from NodeMaker.CreateTreeNode with ViewType.MonitoringView and a
 * key string, then gets one of the fixed GUID ids declared below and a localized caption.
 * NodeFilter runs on the root only after every child is attached, and the filtered root is
 * returned wrapped in a new SSCTree.
 */
using System;
using WebConsole.Serialize;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor.DataAccess;
using WebConsole.Perspective.Common;

/// <summary>
/// 監視画面のツリー
/// </summary>
public class MonitorTreeNodeProvider : SSCTreeNodeProvider
{
    /// <summary>
    /// Node ids are GUID literals, so the same node has the same id on every run. CreateTree writes
    /// them out in "N" form.
    /// </summary>
    public static readonly Guid RootNode_Id = new Guid("{DBE73033-0B85-40f9-9B3A-44E9AC732099}");
    public static readonly Guid DashboardNode_Id = new Guid("{317E992C-7039-4bbd-9F21-F37B5FD957F3}");
    public static readonly Guid OperatingLogNode_Id = new Guid("{97B14D99-453D-4637-9813-2D3DD715C7A6}");
    public static readonly Guid JobNode_Id = new Guid("{37C5CD7C-9149-4998-ACDD-91390C77F12E}");
    public static readonly Guid SSCManagerNode_Id = new Guid("{4F5C8A9E-D0B1-4cfd-99D7-41E07CD52261}");
    //イベントツリーID
    public static readonly Guid EventNode_Id = new Guid("{9F797D58-ADBF-4a91-9DBB-6AAF7BEEB3C5}");
    public static readonly Guid EventDisableManagerNode_Id = new Guid("{B1E0ABA5-92CB-40ad-A4C0-8D0C73F9BCA3}");

    /// <summary>
    /// ツリーを取得する
    /// </summary>
    /// <returns>ツリー</returns>
    public override SSCTree CreateTree()
    {
        // RootNode
        SSCTreeNode root = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "Root");
        // ToString("N") gives 32 lowercase hex digits with no braces or hyphens. For example,
        // "{DBE73033-0B85-...}" becomes "dbe730330b85...".
        root.id = RootNode_Id.ToString("N");
        root.text = Resources.Messages.TreeNode_Monitor_Root;
        // ダッシュボード
        SSCTreeNode dashboard = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "Dashboard");
        dashboard.id = DashboardNode_Id.ToString("N");
        dashboard.text = Resources.Messages.TreeNode_Monitor_Dashboard;
        // Children are attached in this sequence: dashboard first and SSC link management last.
        root.Add(dashboard);

        // 操作履歴
        SSCTreeNode operatinglog = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "OperatingLog");
        operatinglog.id = OperatingLogNode_Id.ToString("N");
        operatinglog.text = Resources.Messages.TreeNode_Monitor_OperatingLog;
        root.Add(operatinglog);

        // ジョブ履歴
        SSCTreeNode jobhistory = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "JobHistory");
        jobhistory.id = JobNode_Id.ToString("N");
        jobhistory.text = Resources.Messages.TreeNode_Monitor_JobHistory;
        root.Add(jobhistory);

        #region Event

        //イベント履歴
        SSCTreeNode eventInfo = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "Event");
        eventInfo.id = EventNode_Id.ToString("N");
        eventInfo.text = Resources.Messages.TreeNode_Monitor_Event;
        root.Add(eventInfo);

        //イベント除外リスト管理
        SSCTreeNode eva = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "DisableEventManager");
        eva.id = EventDisableManagerNode_Id.ToString("N");
        eva.text = Resources.Messages.TreeNode_Monitor_EventDisableManager;
        root.Add(eva);
        #endregion

        // SSC連携管理
        SSCTreeNode sscmanager = NodeMaker.CreateTreeNode(ViewType.MonitoringView, "SSCManager");
        sscmanager.id = SSCManagerNode_Id.ToString("N");
        sscmanager.text = Resources.Messages.TreeNode_Monitor_SSCManager;
        root.Add(sscmanager);

        // NodeFilter must follow every root.Add call, because a node added after this point would
        // not go through the filter.
        NodeFilter(root);


        return new SSCTree()
        {
            rootnode = root
        };
    }
}
