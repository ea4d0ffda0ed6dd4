namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// セルの列名を取得可能とするインターフェース
    /// </summary>
    public interface ITargetColumn
    {
        /// <summary>
        /// セルの列を示す文字列
        /// </summary>
        /// <example>A</example>
        string TargetColumn { get; set; }
    }
}
