namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// 抽出元の列名を取得可能とするインターフェース
    /// </summary>
    public interface ISourceColumn
    {
        /// <summary>
        /// 抽出元の列名
        /// </summary>
        string SourceColumn { get; set; }
    }
}
