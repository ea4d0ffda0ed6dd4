/*
 * Converts each path parameter into a tree node item. All paths are resolved in one default view,
 * which is the group view unless the first choice entry names another view. Any path that resolves
 * to nothing throws ArgumentException, so callers get one node per input, in input order, or an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Conversion
{
    internal class Path : IParameterConversion
    {
        /// <summary>
        /// 配列を返す
        /// </summary>
        /// <param name="parameters">入力パラメータ</param>
        /// <param name="inDefaultViewType">選択肢</param>
        /// <param name="identifier">識別子</param>
        /// <returns>配列</returns>
        public object[] GetData(string[] parameters, string[] inDefaultViewType, Guid identifier)
        {
            List<TreeNodeItem> list = new List<TreeNodeItem>();
            TreeNodeItem treeNodeItem = null;
            
            // -t option  check
            ViewType defaultViewType = ViewType.GroupView;
            // Only the first entry is read. A null array, an empty array or a null first element
            // all keep the group view.
            if ((inDefaultViewType != null) && (inDefaultViewType.Length > 0) && (inDefaultViewType[0] != null))
            {
                defaultViewType = Utility.GetViewType(inDefaultViewType[0]);
            }

            foreach (string p in parameters)
            {
                int treeNameCount;
                // The name count returned here is not checked, so any non-null node is accepted.
                treeNodeItem = Utility.GetTargetTreeNodeItem(defaultViewType, p, out treeNameCount, true);
                if (treeNodeItem == null)
                {
                    throw new ArgumentException(string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotFound,
                                                "Path",
                                                p));
                }
                list.Add(treeNodeItem);
            }
            return list.ToArray();
        }

    }
}
