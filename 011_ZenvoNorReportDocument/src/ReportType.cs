using System;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// 設定値シート用の区分
    /// </summary>
    /// <remarks>
    /// VMServerGroup⇔VMServer、VMGroup⇔VM、PMGroup⇔PMなど各区分が1対1であることを期待している。
    /// </remarks>
    [Flags]
    internal enum ReportType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// サーバESXグループ
        /// </summary>
        VMServerGroup = 1 << 0,

        /// <summary>
        /// VMグループ
        /// </summary>
        VMGroup = 1 << 1,

        /// <summary>
        /// 物理サーバグループ
        /// </summary>
        PMGroup = 1 << 2,

        /// <summary>
        /// カテゴリー
        /// </summary>
        Category = 1 << 3,

        /// <summary>
        /// サーバESX
        /// </summary>
        VMServer = 1 << 4,

        /// <summary>
        /// VM
        /// </summary>
        VM = 1 << 5,

        /// <summary>
        /// 物理サーバ
        /// </summary>
        PM = 1 << 6,
    }
}
