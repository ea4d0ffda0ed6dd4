using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using WebConsole.Plugins;
using WebConsole.Serialize;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Tables, page sizes and the detail view's state: the tables a detail page shows are kept in
    /// the session by name ("SSCDetailView") with the page each shows, so the page's periodic
    /// "regularlyupdate" can compare the rows on screen with fresh ones.
    /// </summary>
    public static partial class SSCUtility
    {
        private const string DetailViewKey = "SSCDetailView";
        private const string PositionPrefix = "position:";
        private const string DefaultPageSizes = "20,50,100";

        public static SSCTableView CreateSSCTableView(SSCTableModel model)
        {
            return CreateSSCTableView(model, ParseStringToInt(DefaultPageSizes.Split(',')[0]));
        }

        public static SSCTableView CreateSSCTableView(SSCTableModel model, int maxRows)
        {
            SSCTableView view = new SSCTableView();
            view.tableModel = model;
            view.maxRows = maxRows;
            return view;
        }

        /// <summary>The page sizes a table offers: the setting's comma-separated list, else 20, 50, 100.</summary>
        private static int[] GetPageSizes(string section, string key)
        {
            List<int> sizes = new List<int>();
            foreach (string size in StringSplit(CustomConfigManager.Instance.GetStringValue(section, key, DefaultPageSizes)))
            {
                int value = ParseStringToInt(size.Trim());
                if (value > 0)
                {
                    sizes.Add(value);
                }
            }
            if (sizes.Count == 0)
            {
                sizes.Add(ParseStringToInt(DefaultPageSizes.Split(',')[0]));
            }
            return sizes.ToArray();
        }

        /// <summary>The page size the request asks for, else the first one the setting offers.</summary>
        public static int GetCurrentPageSize(string requested, string section, string key)
        {
            int size = ParseStringToInt(requested);
            return size > 0 ? size : GetPageSizes(section, key)[0];
        }

        /// <summary>A combo box of the page sizes a table offers, the current one selected.</summary>
        public static SSCMenu CreatePageSizeSelectComboBox(string id, string pageSize, string screenName, string propertyName)
        {
            SSCMenu combo = new SSCMenu();
            combo.id = id;
            foreach (int size in GetPageSizes(screenName, propertyName))
            {
                SSCMenuItem item = new SSCMenuItem();
                item.id = id + "_" + size.ToString(CultureInfo.InvariantCulture);
                item.name = size.ToString(CultureInfo.InvariantCulture);
                item.action = item.name;
                item.enable = true;
                combo.Add(item);
            }
            combo.SetSelectedItem(GetCurrentPageSize(pageSize, screenName, propertyName).ToString(CultureInfo.InvariantCulture));
            return combo;
        }

        private static Hashtable DetailView
        {
            get
            {
                Hashtable detail = HttpContext.Current.Session[DetailViewKey] as Hashtable;
                if (detail == null)
                {
                    detail = new Hashtable();
                    HttpContext.Current.Session[DetailViewKey] = detail;
                }
                return detail;
            }
        }

        /// <summary>Starts the detail view's state for a newly opened object.</summary>
        public static void InitDetailView()
        {
            if (HttpContext.Current.Session[DetailViewKey] == null)
            {
                HttpContext.Current.Session[DetailViewKey] = new Hashtable();
            }
        }

        public static void ClearDetailViewData()
        {
            DetailView.Clear();
        }

        public static void SaveDetailViewDataToSession(string key, object data)
        {
            DetailView[key] = data;
        }

        public static object GetDetailViewDataFromSession(string key)
        {
            return DetailView[key];
        }

        /// <summary>Keeps a table the page shows under its name, on the page shown before.</summary>
        public static void SaveDetailTableView(SSCTableView view, string tableName)
        {
            DetailView[tableName] = view;
        }

        /// <summary>Keeps a table the page shows; resetPosition shows it from its first page.</summary>
        public static void SaveDetailTableView(SSCTableView view, string tableName, bool resetPosition)
        {
            SaveDetailTableView(view, tableName);
            if (resetPosition)
            {
                DetailView[PositionPrefix + tableName] = 0;
            }
        }

        public static SSCTableView GetDetailTableView(string tableName)
        {
            return DetailView[tableName] as SSCTableView;
        }

        /// <summary>Keeps a table and the page (from 0) it shows.</summary>
        public static void SetTablePostion(SSCTableView view, string tableName, int page, bool save)
        {
            if (save)
            {
                SaveDetailTableView(view, tableName);
            }
            DetailView[PositionPrefix + tableName] = page;
        }

        /// <summary>A kept table's "maxrows" (rows a page) or "page"; null when none is kept.</summary>
        public static string GetTablePositionFromSession(string tableName, string field)
        {
            SSCTableView view = GetDetailTableView(tableName);
            if (view == null)
            {
                return null;
            }
            if ("maxrows".Equals(field, StringComparison.OrdinalIgnoreCase))
            {
                return view.maxRows.ToString(CultureInfo.InvariantCulture);
            }
            object page = DetailView[PositionPrefix + tableName];
            return (page == null ? 0 : (int)page).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The rows a page of the table holds: maxRows (the size asked for), else the kept table's.</summary>
        public static int GetTableMaxrows(string tableName, int maxRows)
        {
            return maxRows > 0 ? maxRows : ParseStringToInt(GetTablePositionFromSession(tableName, "maxrows"));
        }

        /// <summary>The rows of the kept table on the page it shows; null when none is kept.</summary>
        public static SSCTableRow[] GetCurrentPageRows(string tableName)
        {
            SSCTableView view = GetDetailTableView(tableName);
            if (view == null || view.tableModel == null)
            {
                return null;
            }
            return PageRows(view, ParseStringToInt(GetTablePositionFromSession(tableName, "page")));
        }

        private static SSCTableRow[] PageRows(SSCTableView view, int page)
        {
            SSCTableRow[] rows = view.tableModel.rows ?? new SSCTableRow[0];
            int size = view.maxRows > 0 ? view.maxRows : rows.Length;
            int start = Math.Min(page * size, rows.Length);
            int count = Math.Min(size, rows.Length - start);
            SSCTableRow[] pageRows = new SSCTableRow[count];
            Array.Copy(rows, start, pageRows, 0, count);
            return pageRows;
        }

        /// <summary>
        /// What a periodic update sends: "isupdate" whether the page shown changed, and then the
        /// new table ("table"), which is kept in place of the old one. No new table (nothing shown
        /// to refresh) is no change.
        /// </summary>
        public static Hashtable GetAutoUpdateInfo(string tableName, SSCTableView nextView, SSCTableRow[] currentRows)
        {
            Hashtable info = new Hashtable();
            bool changed = false;
            if (nextView != null)
            {
                object page = DetailView[PositionPrefix + tableName];
                SSCTableRow[] nextRows = PageRows(nextView, page == null ? 0 : (int)page);
                changed = currentRows == null || nextRows.Length != currentRows.Length;
                for (int i = 0; !changed && i < nextRows.Length; i++)
                {
                    changed = !nextRows[i].Equals(currentRows[i]);
                }
                if (changed)
                {
                    SaveDetailTableView(nextView, tableName);
                    info.Add("table", nextView);
                }
            }
            info.Add("isupdate", changed);
            return info;
        }
        /// <summary>The node's path, then one item a pair of the list (its name, its action).</summary>
        public static SSCMenu GetNodepath(string nodeId, List<List<string>> namesAndActions)
        {
            List<string> flat = new List<string>();
            foreach (List<string> item in namesAndActions)
            {
                flat.Add(item[0]);
                flat.Add(item.Count > 1 ? item[1] : null);
            }
            return GetNodepath(nodeId, flat.ToArray());
        }


        /// <summary>
        /// The path to a node of the current perspective's tree, root first, then the given items
        /// (name and action pairs; a last name alone has no action).
        /// </summary>
        public static SSCMenu GetNodepath(string nodeId, params string[] namesAndActions)
        {
            SSCMenu path = new SSCMenu();
            SSCTreeNode node = FindTreeNode(nodeId);
            if (node != null)
            {
                List<SSCTreeNode> chain = new List<SSCTreeNode>();
                for (SSCTreeNode current = node; current != null; current = current.Parent)
                {
                    chain.Insert(0, current);
                }
                foreach (SSCTreeNode current in chain)
                {
                    SSCMenuItem item = new SSCMenuItem();
                    item.id = current.id;
                    item.name = current.text;
                    item.action = current.action;
                    item.enable = true;
                    path.Add(item);
                }
            }
            for (int i = 0; i < namesAndActions.Length; i += 2)
            {
                SSCMenuItem item = new SSCMenuItem();
                item.name = namesAndActions[i];
                item.action = i + 1 < namesAndActions.Length ? namesAndActions[i + 1] : null;
                item.enable = true;
                path.Add(item);
            }
            return path;
        }

        /// <summary>A node of the trees the current perspective's views hold; null when none has it.</summary>
        private static SSCTreeNode FindTreeNode(string nodeId)
        {
            if (string.IsNullOrEmpty(nodeId) || HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return null;
            }
            IPerspectiveManager manager = HttpContext.Current.Session["PerspectiveManager"] as IPerspectiveManager;
            if (manager == null)
            {
                return null;
            }
            return FindTreeNode(manager.CurrentPerspective.Views.Values, nodeId);
        }

        private static SSCTreeNode FindTreeNode(ICollection<IView> views, string nodeId)
        {
            foreach (IView view in views)
            {
                SSCTree tree = view[DefaultTreeView.TreeModel] as SSCTree;
                SSCTreeNode node = tree == null ? null : tree.GetTreeNodeById(nodeId);
                if (node == null)
                {
                    node = FindTreeNode(view.Views.Values, nodeId);
                }
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }
    
        /// <summary>The tree view of the current perspective (the first of its views, or of their views, that is one).</summary>
        public static DefaultTreeView GetDefaultTreeView()
        {
            IPerspectiveManager manager = HttpContext.Current.Session["PerspectiveManager"] as IPerspectiveManager;
            return FindTreeView(manager.CurrentPerspective.Views.Values);
        }

        private static DefaultTreeView FindTreeView(ICollection<IView> views)
        {
            foreach (IView view in views)
            {
                DefaultTreeView treeView = view as DefaultTreeView ?? FindTreeView(view.Views.Values);
                if (treeView != null)
                {
                    return treeView;
                }
            }
            return null;
        }
    
        /// <summary>The script link that opens a tree node's detail in the current perspective.</summary>
        public static string GetActionSelectedUrl(string nodeId)
        {
            return "javascript:openDetailView('" + nodeId + "',null,true);";
        }

        public static string GetActionSelectedUrlByGuid(Guid nodeId)
        {
            return GetActionSelectedUrl(GuidToString(nodeId));
        }

        /// <summary>
        /// The script link that switches to another perspective, selects a node of its tree and
        /// opens the detail of an object there.
        /// </summary>
        public static string GetChangePerspectiveActionUrlByGuid(string perspectiveName, Guid nodeId, Guid detailId)
        {
            return GetChangePerspectiveActionUrlByGuid(perspectiveName, nodeId, detailId, true);
        }

        public static string GetChangePerspectiveActionUrlByGuid(string perspectiveName, Guid nodeId, Guid detailId, bool openDetail)
        {
            return "javascript:changePerspectiveAndOpenDetailView('" + perspectiveName + "','" + GuidToString(nodeId) + "', openDetailView, "
                + (openDetail ? "true" : "false") + ", {id:'" + GuidToString(detailId) + "'});";
        }
    }
}
