
namespace ZenvoNor.Tools.Indication
{
  /// <summary>
  /// ssc indication register filter コマンド処理クラス
  /// </summary>
  [Command("indication register filter", Help = "COMMANDIndicationRegisterFilter", Description = "TargetIndicationRegisterFilter")]
  [Command("indication registerfilter", Alias = "indication register filter")]
  [Command("indicationregisterfilter", Alias = "indication register filter")]
  [CommandConstants(MaxParamNumber = 0)]
  internal class IndicationRegisterFilter : CommandBase
  {
    /// <summary>
    /// ssc indication register filter のメイン処理
    /// </summary>
    protected override string Invoke()
    {
      // Takes no arguments; the server creates the filter and its reply is returned as the command
      // output.
      UniversalConnectorServerClient shell = Context.Instance.Proxy;

      return shell.RegisterFilter();
    }
  }
}
