
/*
 * Asks the server to unregister an indication filter, passing the optional single positional
 * parameter as the filter id.
 */
namespace ZenvoNor.Tools.Indication
{
  /// <summary>
  /// ssc indication unregister filter コマンド処理クラス
  /// </summary>
  [Command("indication unregister filter", Help = "COMMANDIndicationUnregisterFilter", Description = "TargetIndicationUnregisterFilter")]
  [Command("indication unregisterfilter", Alias = "indication unregister filter")]
  [Command("indicationunregisterfilter", Alias = "indication unregister filter")]
  [CommandConstants(MaxParamNumber = 1)]
  internal class IndicationUnregisterFilter : CommandBase
  {
    /// <summary>
    /// ssc indication unregister filter のメイン処理
    /// </summary>
    protected override string Invoke()
    {
      UniversalConnectorServerClient shell = Context.Instance.Proxy;
      
      // The id stays null when no argument is given, so the server call then receives null instead
      // of an id.
      string filterId = null;
      // 引数が渡された場合は登録解除の指定が行われたとみなす
      if (1 == CommandParams.Length)
      {
        filterId = CommandParams[0];
      }

      return shell.UnregisterFilter(filterId);
    }
  }
}
