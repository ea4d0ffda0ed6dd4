/*
 * Deletes the logical machine profile of the host named by the two command parameters, group path
 * and host name.
 */
using System;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Host
{
    /// <summary>
    /// クライアント管理のコマンド実行クラスです。
    /// </summary>
    [Command("lm delete-profile", Alias = "logicalmachine delete-profile")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 2)]
    [Command("logicalmachine delete-profile", Help = "COMMANDDeleteLogicalMachineProfile", Description = "TargetDeleteLogicalMachineProfile")]
    internal class DeleteLogicalMachineProfile : CommandBase
    {
        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns>処理結果</returns>
        protected override string Invoke()
        {
            // 指定されたグループパス、ホスト名からホスト定義の検索を行う
            ServerDefinition serverDefinition = Utility.SearchHost(CommandParams[0].Replace("/", "\\"), CommandParams[1]);

            // Slashes in the group path become backslashes before SearchHost looks up the host,
            // and the profile is then deleted by the host's identifier.
            Context.Instance.Proxy.DeleteLogicalMachineProfile(serverDefinition.Identifier);
            return null;
        }

    }
}
