/*
 * Shows a machine profile as CSV or as a vertical listing, in a standard, network or storage
 * section, or all three. The profile is found either by exact name among named profiles when
 * -named is given, or from the group, model or virtual machine at a tree path. ParseParams checks
 * argument counts and option combinations and stores the layout flag and section type.
 * MakeParameterConversionTable leaves the argument as a plain name under -named. Invoke chooses an
 * element type from the node, fetches the profile, builds rows per section through ShowUtility and
 * prints them. For a virtual machine, the storage section also includes LUN settings of its host
 * machine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.Common;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.Tools;

namespace ZenvoNor.Tools.Group {
    /// <summary>
    /// [プロファイル情報表示]サブコマンド実装クラスです。
    /// </summary>
    [Command("profile show", Help = "COMMANDProfileShow", Description = "TargetProfileShow")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 6, Options = new string[] { "-type", "-vertical", "-host", "-named" })]
    [CommandAttribute("show profile", Alias = "profile show")]
    [CommandParameter(Location = 0, Length = 1, ParamType = "Path", SubInformation = new string[] { "operation" })]
    internal class ProfileShow : CommandBase {
        private const string standardTitle = "Machine Profile";
        private const string networkTitle = "Machine Profile Network";
        private const string storageTitle = "Machine Profile Storage";
        private const string type = "-type";
        private const string vertical = "-vertical";
        private const string host = "-host";
        private const string named = "-named";
        private const string standard = "standard";
        private const string network = "network";
        private const string storage = "storage";
        private const string all = "all";
        // True when -vertical is given. False selects CSV output in Invoke.
        private bool verticalFlag;
        // Taken from -type or defaulting to "standard". Invoke lowercases it, so "ALL" selects
        // every section.
        private string showType;

        /// <summary>
        /// サブコマンド[profile show]のパラメータ解析処理を実装します。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>true/false</returns>
        protected override bool ParseParams(string[] args) {

            this.Logger.StartMessage();
            // Exactly one positional argument is required: a path, or a profile name under -named.
            if (this.CommandParams.Length != 1) {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "Path") ;
                return false;
            }
            // -type and -host each need exactly one value, while -vertical and -named must have
            // none.
            if (this.OptionParamTable.ContainsKey(type) && this.OptionParamTable[type].Length != 1) {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option", type);
                return false;
            }
            if (this.OptionParamTable.ContainsKey(vertical) && this.OptionParamTable[vertical].Length > 0) {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option", vertical);
                return false;
            }
            if (this.OptionParamTable.ContainsKey(host) && this.OptionParamTable[host].Length != 1) {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option", host);
                return false;
            }
            if (this.OptionParamTable.ContainsKey(named) && this.OptionParamTable[named].Length > 0) {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option", named);
                return false;
            }
            // -host and -named cannot be combined, because -named turns the argument into a name
            // with no node to take a host from.
            if (this.OptionParamTable.ContainsKey(host) && this.OptionParamTable.ContainsKey(named)) {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, host, named);
                return false;
            }


            this.verticalFlag = this.OptionParamTable.ContainsKey(vertical);

            if (this.OptionParamTable.ContainsKey(type)) {
                this.showType = this.OptionParamTable[type][0];
            }
            else {
                this.showType = standard;
            }

            this.Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// サブコマンド[profile show]の変換テーブル
        /// </summary>
        protected override void MakeParameterConversionTable() {
            // Under -named the argument is a profile name, so the base path conversion is skipped.
            if (this.OptionParamTable.ContainsKey(named)) {
                return;
            }
            base.MakeParameterConversionTable();
        }

        /// <summary>
        /// サブコマンド[profile show]の処理を実行します。
        /// </summary>
        /// <returns>null</returns>
        protected override string Invoke() {

            this.Logger.StartMessage();
            TreeNodeItem targetNode = null;

            ElementType elmType = ElementType.Unknown;
            MachineProfile profile = null;

            if (this.OptionParamTable.ContainsKey(named)) {
                string profileName = this.CommandParams[0];
                // Name matching is exact and case-sensitive.
                MachineProfile[] profileMatched = Context.Instance.Proxy.EnumerateNamedMachineProfile().Where(p => p.ProfileName == profileName).ToArray();
                // Both zero matches and duplicate names are rejected.
                if (profileMatched.Length != 1) {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", profileName));
                }
                elmType = ElementType.MachineProfile;
                profile = profileMatched[0];
            }
            else {

                var vmFlag = false;
                targetNode = (TreeNodeItem)this.CommandConversionParams[0];


                // Category, physical and VM server groups have no profile of their own here and
                // are refused.
                if (targetNode.GroupType == ServerGroupType.Category || targetNode.GroupType == ServerGroupType.Physical || targetNode.GroupType == ServerGroupType.VMServer) {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", targetNode.GroupType));
                }

                // A node with any machine, manager or physical type is a machine. Only virtual
                // machines pass, and they set vmFlag.
                if (targetNode.MachineType != MachineType.Unknown || targetNode.ManagerType != ManagerType.Unknown || targetNode.PhysicalGroupType != PhysicalGroupType.Unknown) {

                    if ((targetNode.MachineType & MachineType.VirtualMachine) == MachineType.VirtualMachine) {
                        vmFlag = true;
                    }
                    else {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", this.CommandParams[0]));
                    }
                }
                if (!vmFlag && targetNode.GroupType != ServerGroupType.VM) {
                    // A General group is checked through its parent, and any other group through
                    // itself. In each case the first subgroup must be of VM type.
                    Guid groupId = targetNode.GroupType == ServerGroupType.General ? targetNode.ParentId : targetNode.Guid;
                    ServerGroupCollection subGroup = Context.Instance.Proxy.EnumerateSubgroup(groupId);
                    if (subGroup == null || subGroup.Count < 1 || subGroup[0].Type != ServerGroupType.VM) {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", this.CommandParams[0]));
                    }
                }

                if (this.OptionParamTable.ContainsKey(host)) {
                    targetNode = this.GetHost(targetNode);
                    if (targetNode == null) {
                        // The message is whatever ParameterCheckErrorString holds at this point.
                        throw new ArgumentException(this.ParameterCheckErrorString);
                    }
                }
                // A virtual machine yields Machine, a General group yields ServerDefinition, and
                // any other group yields ServerGroup. After -host the General check uses the
                // replaced node, while vmFlag still reflects the original one.
                elmType = ElementType.ServerGroup;
                if (!vmFlag && targetNode.GroupType == ServerGroupType.General) {
                    elmType = ElementType.ServerDefinition;
                }
                if (vmFlag) {
                    elmType = ElementType.Machine;

                }
                profile = Context.Instance.Proxy.GetMachineProfile(elmType, targetNode.Guid, Guid.Empty);
            }


            // プロファイル内容表示
            if (profile == null) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, standardTitle));
            }
            // Title holds each section's column order and ValueResult its rows. Every case fills
            // both with the same title key.
            Dictionary<string, string[]> Title = new Dictionary<string, string[]>();
            //プロファイル処理
            Dictionary<string, string>[] value = null;

            Dictionary<string, Dictionary<string, string>[]> ValueResult = new Dictionary<string, Dictionary<string, string>[]>();

            // An unknown -type value is rejected only here, after the profile has already been
            // fetched.
            switch (this.showType.ToLower()) {
                case standard:
                    Title.Add(standardTitle, Util.ShowUtility.standardMachineProfileList);
                    value = ShowUtility.GetStandardMachineProfileInfo(elmType, profile);
                    ValueResult[standardTitle] = value;
                    break;
                case network:
                    Title.Add(networkTitle, Util.ShowUtility.networkMachineProfileList);
                    value = ShowUtility.GetNetworkMachineProfileInfo(elmType, profile);
                    ValueResult[networkTitle] = value;
                    break;
                case storage:
                    Title.Add(storageTitle, ShowUtility.storageMachineProfileList);

                    // Under -named targetNode is null, so no LUN settings are looked up.
                    value = this.GetStorageProfileInfo(elmType, targetNode, profile);
                    ValueResult[storageTitle] = value;
                    break;
                case all:
                    Title.Add(standardTitle, Util.ShowUtility.standardMachineProfileList);
                    Title.Add(networkTitle, Util.ShowUtility.networkMachineProfileList);
                    Title.Add(storageTitle, Util.ShowUtility.storageMachineProfileList);

                    value = ShowUtility.GetStandardMachineProfileInfo(elmType, profile);
                    ValueResult[standardTitle] = value;
                    value = ShowUtility.GetNetworkMachineProfileInfo(elmType, profile);
                    ValueResult[networkTitle] = value;
                    value = this.GetStorageProfileInfo(elmType, targetNode, profile);
                    ValueResult[storageTitle] = value;
                    break;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", type));
            }

            //表示内容はここ
            foreach (KeyValuePair<string, Dictionary<string, string>[]> item in ValueResult) {
                string viewName = item.Key;
                // An empty mode string selects the vertical layout passed to ShowData.
                string ShowTypeStr = !this.verticalFlag ? ShowUtility.showMode_CSV : "";
                string viewNameArray = null;
                int i = 0;//複数時の番号付け
                // This is true for every key, because each case fills both dictionaries together.
                if (Title.ContainsKey(item.Key)) {

                    List<string> itemOrder = new List<string>(Title[item.Key]);

                    // In CSV mode the header is printed once per section, before its rows.
                    if (ShowTypeStr == ShowUtility.showMode_CSV) {
                        ShowUtility.ShowFormatHeader(itemOrder);
                    }

                    foreach (Dictionary<string, string> list in item.Value) {
                        // Vertical rows are labelled by position, for example "Machine Profile-1"
                        // and "Machine Profile-2".
                        if (ShowTypeStr != ShowUtility.showMode_CSV) {
                            i++;//複数時の番号付け
                            viewNameArray = viewName + "-" + i;//複数時の番号付け
                        }
                        ShowUtility.ShowData(ShowTypeStr, list, itemOrder, viewNameArray);
                    }
                }
            }
            this.Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// ストレージプロファイル取得
        /// </summary>
        /// <param name="elmType">プロファイル取得の対象</param>
        /// <param name="targetNode">指定グループまたはマシン</param>
        /// <param name="profile">マシンプロファイル</param>
        /// <returns>プロファイル配列</returns>
        private Dictionary<string, string>[] GetStorageProfileInfo(ElementType elmType, TreeNodeItem targetNode, MachineProfile profile) {

            Dictionary<string, string>[] value = null;

            MachineDetail vMMachineDetail = null;
            LunSetting[] lunSettings = null;

            // Only a virtual machine node looks up its host machine. LUN settings come from that
            // host, and otherwise null is passed.
            if (targetNode != null && (targetNode.MachineType & MachineType.VirtualMachine) == MachineType.VirtualMachine) {
                vMMachineDetail = Context.Instance.Proxy.GetVMServerMachineByVMMachineId(targetNode.Guid);
                // A virtual machine without a resolvable host is reported as an invalid path.
                if (vMMachineDetail == null) {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", this.CommandParams[0]));
                }

                lunSettings = Context.Instance.Proxy.EnumerateLunSetting(vMMachineDetail.Machine.Identifier);
            }

            value = ShowUtility.GetStorageMachineProfileInfo(elmType, profile, lunSettings);

            return value;
        }
    }
}
