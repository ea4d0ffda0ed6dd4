namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// 計算方法
    /// </summary>
    /// <remarks>
    /// Summaryフォルダ配下のXMLファイルでは「Average」「Latest」を正式な文字列としている。
    /// これの元となるenum定義が見つからないため、逆引きすることで対応する。
    /// </remarks>
    internal enum CalculationMethod
    {
        /// <summary>
        /// 定義なし
        /// </summary>
        None,

        /// <summary>
        /// 平均値
        /// </summary>
        Average,

        /// <summary>
        /// 最大値
        /// </summary>
        Max,

        /// <summary>
        /// 最終値
        /// </summary>
        Latest,
    }
}
