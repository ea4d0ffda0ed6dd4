/*
 * Assigns a managed machine to a General server group named by a single path. ParseParams stores
 * the path, and Invoke converts slashes to backslashes and queries the group in the group view.
 * Missing or non-General groups raise ArgumentException. The proxy's AssignResource string is
 * returned as the command result.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Group {
    /// <summary>
    /// [管理下マシン割り当て]サブコマンド実装クラスです。
    /// </summary>
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1, PollingInterval = 5000)]
    [Command("scaleout", Help = "COMMANDScaleOut", Description = "TargetScaleOut")]
    [CommandAttribute("scale out", Alias = "scaleout")]
    internal class ScaleOut : CommandBase {
        private string serverGroupPath = string.Empty;

        /// <summary>
        /// サブコマンド[scaleout]のパラメータ解析処理を実装します。
        /// </summary>
        /// <param name="args">パラメータ配列</param>
        /// <returns>true/false</returns>
        protected override bool ParseParams(string[] args) {

            this.serverGroupPath = this.CommandParams[0];

            // An empty path is reported with the parameter-count message.
            if (string.IsNullOrEmpty(this.serverGroupPath)) {
                ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// サブコマンド[scaleout]の処理を実装します。
        /// </summary>
        /// <returns>処理結果</returns>
        protected override string Invoke() {

            // For example "/GroupA/Web" becomes "\GroupA\Web" before the path query.
            string serverGroupPathTmp = this.serverGroupPath.Replace('/', '\\');

            ServerGroup serverGroup = Context.Instance.Proxy.QueryGroupByPath(ViewType.GroupView, serverGroupPathTmp);
            if (serverGroup == null) {
                // The message shows the path as typed, not the converted one.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Group", serverGroupPath));
            }
            // Only General groups receive machines through this command.
            if (serverGroup.Type != ServerGroupType.General) {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", serverGroup.Type));
            }

            // Apart from the group identifier, each Guid argument is Guid.Empty and both flags are
            // true.
            return Context.Instance.Proxy.AssignResource(serverGroup.Identifier, Guid.Empty, Guid.Empty, true, Guid.Empty, true);
        }
    }
}
