/*
 * Holds the settings for the PerforNavi icon and its call parameters, all read in the constructor
 * from the "Common" configuration section with built-in defaults.
 */
using System;
using System.Collections.Generic;
using WebConsole.Web.Util;
using System.Globalization;

/// <summary>
/// PerforNaviへ送信するパラメーター情報
/// </summary>
internal class PerfornaviParameter
{
    /// <summary>PerforNaviアイコンを表示するかどうか。web.configを参照して表示するか判断する。</summary>
    public bool ShowIcon;
    /// <summary>
    /// Kept exactly as the caller passed it.
    /// </summary>
    public List<string> EuiList;

    /// <summary>PerforNaviアイコンにマウスを合わせた際に出力されるツールチップ</summary>
    public string ToolTip;

    /// <summary>
    /// プロトコル名
    /// (デフォルト値：CallPerforNavi)
    /// </summary>
    public string ProtocolName;

    /// <summary>
    /// URL中の情報取得対象の情報
    /// </summary>
    public string EUI;

    /// <summary>
    /// URL中の取得対象期間の開始時刻の情報
    /// </summary>
    public string ANA_START;

    /// <summary>
    /// URL中の取得対象期間の終了時刻の情報
    /// </summary>
    public string ANA_END;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="euilist">EUIのリスト</param>
    public PerfornaviParameter(List<string> euilist)
    {
        this.EuiList = euilist;

        // A missing or unparsable value such as "yes" leaves ShowIcon false, so the icon stays
        // hidden.
        Boolean.TryParse(CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.Enable", "false"), out this.ShowIcon);

        //ツールチップの表示言語はブラウザの言語に依存する。
        if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja")
        {
            // Only a "ja" culture uses the Japanese key; every other language uses the English
            // one.
            this.ToolTip = CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.Tooltip_ja", "PerforNavi を起動します");
        }
        else
        {
            this.ToolTip = CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.Tooltip_en", "Open PerformanceNavigator");            
        }

        this.ProtocolName = CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.ProtocolName", "CallPerforNavi");
        // These are the parameter names used in the URL, configurable but defaulting to eui,
        // ana_start and ana_end.
        this.EUI = CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.EUI", "eui");
        this.ANA_START = CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.ANA_START", "ana_start");
        this.ANA_END = CustomConfigManager.Instance.GetStringValue("Common", "CallPerforNavi.ANA_END", "ana_end");

    }
}
