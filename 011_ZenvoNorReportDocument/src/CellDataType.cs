namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// セルにデータを入れる時のデータ型
    /// </summary>
    public enum CellDataType
    {
        /// <summary>
        /// 数値
        /// </summary>
        Number,

        /// <summary>
        /// 文字列
        /// </summary>
        /// <remarks>
        /// 計算式もここに入る。
        /// </remarks>
        String,

        /// <summary>
        /// 時刻
        /// </summary>
        Time,
    }
}
