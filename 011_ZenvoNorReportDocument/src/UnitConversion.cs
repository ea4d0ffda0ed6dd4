namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// 単位交換方式
    /// </summary>
    /// <remarks>
    /// Summaryフォルダ配下のXMLファイルでは「BtoMB」「MBtoGB」「MHzToGHz」を正式な文字列としている。
    /// これの元となるenum定義が見つからないため、逆引きすることで対応する。
    /// </remarks>
    internal enum UnitConversion
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// Byte→MB
        /// </summary>
        BToMB,

        /// <summary>
        /// MB→GB
        /// </summary>
        MBToGB,

        /// <summary>
        /// MHz→GHz
        /// </summary>
        MHzToGHz,
    }
}
