/*
 * Deletes software deployment history on the server, either for all machines (-all) or for one
 * tree item chosen by -path and optionally narrowed by -host. ParseParams runs first and fills the
 * path and all fields that Invoke reads. Invoke then either makes a single call for all machines,
 * or resolves the path in the group view, picks the element type from the resolved item and sends
 * that item's Guid.
 */
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenvoNor.Tools.Image
{
  /// <summary>
  /// ソフトウェアの配布履歴を削除するコマンド。
  /// </summary>
  [Command("deletehistory", Alias = "delete history")]
  [Command("delete history", Help = "COMMANDDeleteHistory", Description = "TargetDeleteHistory")]
  [CommandConstants(Options = new string[] { "-path", "-all", "-host" }, MinParamNumber = 1)]
  internal class DeleteSoftwareHistory : CommandBase
  {
    // Group-view path taken from the single -path value; it stays empty when -all is used.
    private string path;
    private bool all;

    /// <summary>
    /// ssc deletehistory 固有のコマンドライン引数パーサ
    /// </summary>
    /// <param name="args">args default</param>
    /// <returns>パーサの実行結果(成功/失敗)</returns>
    protected override bool ParseParams(string[] args)
    {
      path = string.Empty;
      all = false;

      // The command takes no positional parameters, so any one is an error and the first is named
      // in the message.
      if (CommandParams.Length != 0)
      {
        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", CommandParams[0]);
        return false;
      }

      // -all is checked first, so when both -all and -path are present, -path is ignored; -all
      // itself must carry no values.
      if (OptionParamTable.ContainsKey("-all"))
      {
        if (OptionParamTable["-all"].Length != 0)
        {
          ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
          return false;
        }
        all = true;
        Logger.DebugLogging("all");
      }
      else if (OptionParamTable.ContainsKey("-path"))
      {
        if (OptionParamTable["-path"].Length != 1)
        {
          ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
          return false;
        }
        path = Utility.Logging("path      ", OptionParamTable["-path"][0]);
      }
      else
      {
        // Neither -all nor -path was given, so parsing fails.
        return false;
      }

      return true;
    }

    /// <summary>
    /// ssc delete history のメイン処理
    /// </summary>
    protected override string Invoke()
    {
      Logger.StartMessage();

      // サーバ通信クライアントオブジェクトの取得
      UniversalConnectorServerClient client = Context.Instance.Proxy;
      List<Guid> targetGuidList = new List<Guid>();
      int errorStatus = 0;
       
      if (true == all)
      {
        // For -all no path is resolved; the call passes ElementType.Machine with a null id list.
        client.DeleteDeployHistory(ElementType.Machine, null);
        Logger.CompleteMessage();
        return null;
      }

      //path 指定の場合
      ElementType targetType = ElementType.Unknown;
      // The path is resolved in the group view, and a null result is reported as not found.
      TreeNodeItem item = Utility.GetTargetTreeNodeItem(ViewType.GroupView, path, out errorStatus, true);
      if (null == item)
      {
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, path));
      }
      //host指定の場合
      if (OptionParamTable.ContainsKey("-host"))
      {
        item = GetHost(item);
        if (null == item)
        {
          throw new ArgumentException(ParameterCheckErrorString);
        }
      }

      //targetType,targetGuidListの決定
      if ((ServerGroupType.General == item.GroupType))
      {
        targetType = ElementType.ServerGroup;
      }
      else if ((default(MachineType) != item.MachineType))
      {
        targetType = ElementType.Machine;
      }
      else if ((default(ServerGroupType) == item.GroupType) && (Guid.Empty != item.Guid))
      {
        targetType = ElementType.ServerDefinition;
      }
      else
      {
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, path));
      }
      targetGuidList.Add(item.Guid);

      if (0 == targetGuidList.Count)
      {
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, path));
      }

      //delete history
      client.DeleteDeployHistory(targetType, targetGuidList.ToArray());

      Logger.CompleteMessage();
      return null;
    }
  }
}
