using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Common;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Group {
    /// <summary>
    /// [DPM場所定義再通知]サブコマンド実装クラスです。
    /// </summary>
    [Command("dpm-location notify", Help="COMMANDDpmLocationNotify", Description="TargetDpmLocationNotify")]
    [CommandAttribute("notify dpm-location", Alias="dpm-location notify")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1, Options = new string[] { "-all" })]
    internal class DpmLocationNotify : CommandBase {
        // Stays Guid.Empty unless a specific group path resolves; Invoke sends it as-is.
        private Guid targetGroupId = Guid.Empty;
        // Path spellings treated as the root, which bypass the tree lookup.
        private List<string> allGroupStr = new List<string> {"/", "//", "operations://", "operations:/"};
        /// <summary>
        /// サブコマンド[notify dpm-location]のパラメータ解析処理を実装します。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>true/false</returns>
        protected override bool ParseParams(string[] args) {
            if (this.CommandParams.Length > 1) {
                ParameterCheckErrorString = ZenvoNor.Tools.Util.Utility.EditErrorMessage(Resource.ParameterNumberError);
                return false;
            }
            else if (this.CommandParams.Length > 0) {
                // For example "/" or "operations:/" leave targetGroupId empty, while "/GroupA" is
                // looked up.
                if (!String.IsNullOrEmpty(this.CommandParams[0]) && !this.allGroupStr.Contains(this.CommandParams[0])) {

                    int order = 0;
                    TreeNodeItem targetNode = ZenvoNor.Tools.Util.Utility.GetTargetTreeNodeItem(ViewType.GroupView, this.CommandParams[0], out order, true);
                    // A missing node or one with an empty Guid is reported through
                    // ParameterCheckErrorString and returns false.
                    if (targetNode == null || targetNode.Guid == Guid.Empty) {
                        ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", this.CommandParams[0]);
                        return false;
                    }
                    // A node carrying any machine, manager or physical group type is not a plain
                    // group. It is rejected by throwing rather than returning false.
                    if (targetNode.MachineType != MachineType.Unknown || targetNode.ManagerType != ManagerType.Unknown || targetNode.PhysicalGroupType != PhysicalGroupType.Unknown) {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", this.CommandParams[0]));
                    }
                    this.targetGroupId = targetNode.Guid;
                }
            }
            return true;
        }

        /// <summary>
        /// サブコマンド[notify dpm-location]の処理を実行します。
        /// </summary><returns>処理結果</returns>
        protected override string Invoke() {
            this.Logger.StartMessage();

            string ret = Context.Instance.Proxy.NotifyMachineLocation(this.targetGroupId);

            this.Logger.CompleteMessage();
            return ret;
        }
    }
}
