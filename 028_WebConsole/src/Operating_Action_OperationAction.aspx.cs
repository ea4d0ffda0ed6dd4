/*
 * Serves AJAX actions on the operations group summary: periodic refresh, initial display, group
 * deletion and the integrated topology view. Display and deletion rebuild the group list from the
 * top tree items of the group view at the requested page size. They also save the table under
 * "categorygrouplisttable" for paging. A later "regularlyupdate" reads that saved table and its
 * current page to decide what to send. An unknown or missing action writes no response.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;

public partial class Operating_Action_OperationAction : SSCPage
{
    /// <summary>Logger</summary>
    private static ILog logger = LogManager.GetLogger(typeof(Operating_Action_OperationAction).Name);

    protected new void Page_Load(object sender, EventArgs e)
    {
        //画面の全機能はIGroupManagerを利用する
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ITreeProviderManager treeProviderManager = SSCUtility.GetManagerByType(typeof(ITreeProviderManager).Name) as ITreeProviderManager;
        Hashtable outHashTable = new Hashtable();
        // A missing action is null and falls to the default case.
        switch (Request["action"])
        {
            //定期更新
            case "regularlyupdate":
                outHashTable = RegularlyUpdate(treeProviderManager);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(outHashTable));
                break;
            //パス表示、グループリストの表示
            case "show":
                //パス
                outHashTable.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                //ページサイズのコンボボックス
                int currentSize = SSCUtility.GetCurrentPageSize(Request["pagesizescombobox"],
                        "Operting", "OperatingSummary.CategoryGroupList.PageSizes");
                // The combobox is built from the same request value and configuration keys as
                // currentSize, so its selection matches the page size used for the list.
                outHashTable.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", Request["pagesizescombobox"], "Operting", "OperatingSummary.CategoryGroupList.PageSizes"));
                //グループリスト
                TreeNodeItem[] tops = treeProviderManager.EnumerateTreeNodeItemTop(ViewType.GroupView);
                SSCTableView categorygrouplist = GroupUitlity.CreateGroupListTableView(tops, currentSize);
                // Whether relation functions are shown depends on the DependencyOperation
                // privilege.
                outHashTable.Add("isshowrelation", groupManager.CheckOperationAuthority(
                        PrivilegeKeyword.DependencyOperation));
                outHashTable.Add("categorygrouplist", categorygrouplist);
                //リストを保持してページング
                SSCUtility.SaveDetailTableView(categorygrouplist, "categorygrouplisttable", true);
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(outHashTable));
                break;
            //グループ削除
            case "deletegroup":
                string[] groupidArray = SSCUtility.StringSplit(Request["groupid"]);
                // All listed groups are deleted before the list is rebuilt, so the returned list
                // no longer contains them.
                foreach (string groupid in groupidArray)
                {
                    groupManager.DeleteGroup(SSCUtility.StringToGuid(groupid));
                }
                //ページサイズのコンボボックス
                currentSize = SSCUtility.GetCurrentPageSize(Request["pagesizescombobox"],
                        "Operting", "OperatingSummary.CategoryGroupList.PageSizes");
                outHashTable.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", Request["pagesizescombobox"], "Operting", "OperatingSummary.CategoryGroupList.PageSizes"));
                //グループリスト
                tops = treeProviderManager.EnumerateTreeNodeItemTop(ViewType.GroupView);
                categorygrouplist = GroupUitlity.CreateGroupListTableView(tops, currentSize);
                outHashTable.Add("categorygrouplist", categorygrouplist);
                //リストを保持してページング
                SSCUtility.SaveDetailTableView(categorygrouplist, "categorygrouplisttable");
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(outHashTable));
                break;
            //グループ統合トポロジの参照
            case "integratedtopology":
                // The node path and relation flag are added only when the view is opened from the
                // topology screen.
                if (Request["from"] == "topology")
                {
                    outHashTable.Add("nodepath", SSCUtility.GetNodepath(Request["id"]));
                    outHashTable.Add("isshowrelation", groupManager.CheckOperationAuthority(
                        PrivilegeKeyword.DependencyOperation));
                }
                //クリックしたリンクのグループのID
                Guid id = SSCUtility.StringToGuid(Request["id"]);
                outHashTable.Add("sscIntegratedTopology",
                    IntegratedTopologyUtility.GetSSCIntegratedTopology(id, IntegratedTopologyNodeType.OperationTop));
                Response.Write(WebConsole.Serialize.JsonSerializer.GetInstance().ToJson(outHashTable));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 定期更新
    /// 更新が必要な時に定期更新に関する情報を戻す。
    /// </summary>
    /// <param name="treeProviderManager">ツリーマネージャ</param>
    /// <returns>定期更新データ</returns>
    private Hashtable RegularlyUpdate(ITreeProviderManager treeProviderManager)
    {
        // Must equal the id used by SaveDetailTableView in the show and delete actions.
        string moreInfotableId = "categorygrouplisttable";
        SSCTableRow[] rows = SSCUtility.GetCurrentPageRows(moreInfotableId);
        SSCTableView oldtable = SSCUtility.GetDetailTableView(moreInfotableId);
        SSCTableView newtable = null;
        // A fresh table is built only when the saved current page has rows; otherwise null is
        // passed on. It keeps the saved table's maxRows so the page size is unchanged.
        if (rows != null && rows.Length > 0)
        {
            TreeNodeItem[] tops = treeProviderManager.EnumerateTreeNodeItemTop(ViewType.GroupView);
            newtable = GroupUitlity.CreateGroupListTableView(tops, oldtable.maxRows);
        }
        // The comparison between the saved rows and the new table, and the building of the reply,
        // happen in SSCUtility.
        return SSCUtility.GetAutoUpdateInfo(moreInfotableId, newtable, rows);
    }
}
