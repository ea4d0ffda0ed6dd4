using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZenvoNor.Tools.Conversion
{
    /// <summary>
    /// Resolves each argument to exactly one machine, trying UUID, then MAC address, then tree
    /// path, then plain name. Any argument that resolves to nothing or to more than one machine
    /// throws, so the result keeps the argument order with one machine per argument.
    /// </summary>
    internal class Machine : IParameterConversion
    {
        /// <summary>
        /// 配列を返す
        /// </summary>
        /// <param name="parameters">入力パラメータ</param>
        /// <param name="searchType">選択肢</param>
        /// <param name="identifier">識別子</param>
        /// <returns>配列</returns>
        public object[] GetData(string[] parameters, string[] searchType, Guid identifier)
        {
            // Holds the results in input order. The whole call throws before returning if any
            // single argument fails.
            var list = new List<ZenvoNor.Model.Machine>();
            ZenvoNor.Model.Machine data = null;

            foreach (var p in parameters)
            {
                // Get machineInfo data
                List<string> pList = new List<string>();
                // The lookup helpers take lists, so the single argument is wrapped in a one-item
                // list.
                pList.Add(p);
                // nameList, illegalList and idList start as null on every pass, so a result from
                // the previous argument cannot leak into this one.
                List<string> nameList = null;
                List<string> illegalList = null;
                List<Guid> idList = null;

                // find Idenitifer from input parameters
                if (Utility.IsUUID(p))
                {
                    // check if input parameter can be cast to UUID
                    idList = Utility.GetMachineListFromUuid(pList, out nameList, out illegalList);
                }
                else if (Utility.IsMACAddress(p))
                {
                    // check if input parameter can be cast to MAC address
                    idList = Utility.GetMachineListFromMac(pList, out nameList, out illegalList);
                }
                else if (Utility.IsPath(p))
                {
                    // check if input parameter is like, "[g|h|d|b]:*"
                    string[] splittedStr = p.Split(new char[] { ':' }, 2);  // splitoption = 2
                    // A path with no "x:" prefix is looked up in the resource view. For example
                    // "a:b" gives a two-part split, but "b" alone keeps ResourceView.
                    ViewType defaultViewType = ViewType.ResourceView;
                    if (splittedStr.Length == 2)
                    {
                        // set 'inputViewType' with 1st part of the splittedStr (want to a "[G|H|D|B]string")
                        defaultViewType = Utility.GetViewType(splittedStr[0]);
                    }

                    // create all of the tree obj
                    TreeNodeItem[] allTreeList = Context.Instance.Proxy.EnumerateTreeNodeItemAll(defaultViewType);

                    // get splitted tree object (relative path)
                    int treeNameCount;
                    // treeNameCount above 1 means the path matched several nodes. That is treated
                    // the same as not found.
                    TreeNodeItem targetTree = Utility.GetTargetTreeNodeItem(defaultViewType, allTreeList, p, out treeNameCount);
                    if ((targetTree != null) && treeNameCount <= 1)
                    {
                        // if unique targetTree
                        if (idList == null)
                        {
                            idList = new List<Guid>();
                        }
                        // The tree node's Guid is used as the machine id for the detail lookup
                        // below.
                        idList.Add(targetTree.Guid);  // GUID
                    }
                    else
                    {
                        // throw waning in order to throw the exception
                        if (illegalList == null)
                        {
                            illegalList = new List<string>();
                        }
                        // Recording the argument as illegal makes the check below throw
                        // NotFoundOrDuplicate for it.
                        illegalList.Add(p);
                    }
                }
                else
                {
                    // check if input parameter can be cast to others
                    idList = Utility.GetMachineListFromName(pList, out illegalList);
                }

                // check if input parameter is not found or duplicated
                if (((idList == null) || (idList.Count == 0)) ||
                    (((nameList != null) && (nameList.Count > 0)) || ((illegalList != null) && (illegalList.Count > 0))))
                {
                    // Throws if nothing was found, or if either helper reported duplicate names or
                    // illegal entries, even when some ids were found.
                    throw new ArgumentException(string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotFoundOrDuplicate,
                                                "Machine",
                                                p));
                }

                // get Machine data from service
                data = Context.Instance.Proxy.GetMachineDetailByMachineId(idList[0]).Machine;

                // -t option  check
                if ((searchType != null) && !IsTargetMachineType(data.Type, searchType))
                {
                    // A machine that exists but does not match any requested -t type stops the
                    // whole command, not just this argument.
                    throw new ArgumentException(string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.TypeError,
                                                "Machine",
                                                p));
                }

                list.Add(data);
            }

            return list.ToArray();
        }

        /// <summary>
        /// 対象のマシンが判定条件テーブルの対象種別に含まれるかを判定する判定条件テーブルの対象種別がnullの場合は
        /// 全ての対象を判定するとみなしtrueを返す。
        /// </summary>
        /// <param name="targetType">マシンタイプ</param>
        /// <param name="searchType">判定条件テーブル</param>
        /// <returns>対象種別に含まれるか否か</returns>
        private bool IsTargetMachineType(MachineType targetType, string[] searchType)
        {
            // A null or empty type list accepts every machine type.
            if ((searchType == null) || (searchType.Length == 0))
            {
                return true;
            }

            Logger.DebugLogging(
                string.Format(
                "Machine Type = {0}",
                targetType.ToString()));
            foreach (string search in searchType)
            {
                if (search != null)
                {
                    // This is a case-insensitive substring match, not an exact one. For example
                    // "vm" matches any type name containing "vm". Null entries in the list are
                    // skipped.
                    if (targetType.ToString().ToLower().IndexOf(search.ToLower()) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
