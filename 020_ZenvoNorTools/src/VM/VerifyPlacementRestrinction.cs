/*
 * Checks the placement rules of one VM server group and prints the result as CSV. Invoke
 * normalises the group path argument, looks the group up in the full group-view tree, and rejects
 * groups whose type is not VMServer. It then asks the proxy to verify the group's restrictions and
 * separately fetches the restriction details only to build a Guid-to-name map.
 * ShowErrorPlacementRestrictionList combines the two, printing one row per verified restriction
 * with its source and target names resolved through that map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.OptimalPlacement;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM 
{
    /// <summary>
    /// 設置状況の確認を行います。
    /// </summary>
    [CommandConstants(
        MinParamNumber = 1 ,
        MaxParamNumber = 1)]
    [Command("vmop verify-rule", Help = "COMMANDVerifyPlacementRestriction", Description = "TargetVerifyPlacementRestriction")]
    internal class VerifyPlacementRestrinction : CommandBase 
    {
        /// <summary>
        /// コマンドを実行します
        /// </summary>
        protected override string Invoke() 
        {
            // Forward slashes are turned into backslashes, so "a/b" and "a\b" address the same
            // group path.
            string groupPath = this.CommandParams[0].Replace('/', '\\');

            TreeNodeItem[] allTree = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView);

            TreeNodeItem groupNode = VmOperationUtility.GetModelNode(allTree, ServerGroupType.VMServer, groupPath);
            // A node of any other group type is rejected with a TypeError naming the path.
            if (groupNode.GroupType != ServerGroupType.VMServer) {
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupName", groupPath));
            }

            Dictionary<PlacementRestriction, RestrictionErrorType> verifyDictionary = Context.Instance.Proxy.VerifyPlacementRestriction(groupNode.Guid);

            PlacementRestrictionDetail[] restrictionDetailCollection = Context.Instance.Proxy.EnumeratePlacementRestrictionDetailByGroupId(groupNode.Guid);

            // Rows below show names by looking up ids in this map, which is built from the same
            // group's restriction details.
            Dictionary<System.Guid, string> nameMap = this.CreateNameMap(restrictionDetailCollection);

            this.ShowErrorPlacementRestrictionList(nameMap, verifyDictionary);

            return null;
        }

        /// <summary>
        /// 配置制約情報確認を表示する
        /// </summary>
        /// <param name="nameMap">名称対照用のマップ</param>
        /// <param name="placementDictionary">設置制約情報</param>
        private void ShowErrorPlacementRestrictionList(Dictionary<System.Guid, string> nameMap, Dictionary<PlacementRestriction, RestrictionErrorType> placementDictionary) 
        {
            string[] header = new string[] { "Source", "Target", "Type", "Priority", "Flag" , "ErrorType" };
            Dictionary<string, string> paramDictionary = new Dictionary<string, string>();

            List<string> outputFormat = new List<string>(header);
            ShowUtility.ShowFormatHeader(outputFormat);

            // One CSV row per verified restriction. paramDictionary is reused across rows, but
            // every key is reassigned on each pass, so no value carries over.
            foreach (KeyValuePair<PlacementRestriction, RestrictionErrorType> pair in placementDictionary) 
            {
                // An id missing from the name map prints as an empty column instead of throwing.
                string sourceName = nameMap.ContainsKey(pair.Key.SourceId) ? nameMap[pair.Key.SourceId] : "";
                string targetName = nameMap.ContainsKey(pair.Key.TargetId) ? nameMap[pair.Key.TargetId] : "";

                paramDictionary[header[0]] = sourceName;
                paramDictionary[header[1]] = targetName;
                paramDictionary[header[2]] = pair.Key.Type.ToString();
                paramDictionary[header[3]] = pair.Key.Priority.ToString();
                paramDictionary[header[4]] = VmOperationUtility.TrimFlag(pair.Key.Flag).ToString().ToLower();
                paramDictionary[header[5]] = pair.Value.ToString();

                ShowUtility.ShowCSVFormatData(paramDictionary, outputFormat);
            }
        }

        /// <summary>
        /// 設置制約マップ作成
        /// </summary>
        /// <param name="detailCollection">設置制約詳細情報</param>
        /// <returns>名称対照マップ</returns>
        private Dictionary<System.Guid, string> CreateNameMap(ICollection<PlacementRestrictionDetail> detailCollection) 
        {
            Dictionary<System.Guid, string> nameMap = new Dictionary<System.Guid, string>();

            // Each detail contributes its source and target names; the third name returned by
            // GetRestrictionItemName is discarded.
            foreach (PlacementRestrictionDetail item in detailCollection) 
            {
                string sourceName, targetName, temp;
                VmOperationUtility.GetRestrictionItemName(item, out sourceName, out targetName, out temp);
                // When an id appears in several details, the first name seen is kept and later
                // ones are ignored.
                if (!nameMap.ContainsKey(item.SourceId)) 
                {
                    nameMap[item.SourceId] = sourceName;
                }

                if (!nameMap.ContainsKey(item.TargetId)) 
                {
                    nameMap[item.TargetId] = targetName;
                }
            }

            return nameMap;
        }
    }
}
