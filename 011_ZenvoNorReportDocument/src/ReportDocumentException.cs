using System;
using System.Runtime.Serialization;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// ReportDocument の例外です。
    /// </summary>
    [Serializable]
    public class ReportDocumentException : Exception
    {
        /// <summary>
        /// ReportDocument 例外を初期化します。
        /// </summary>
        public ReportDocumentException()
            : base()
        {
        }

        /// <summary>
        /// ReportDocument 例外を初期化します。
        /// </summary>
        /// <param name="message">エラー メッセージ。</param>
        public ReportDocumentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// ReportDocument 例外を初期化します。
        /// </summary>
        /// <param name="message">エラー メッセージ。</param>
        /// <param name="innerException">内部例外</param>
        public ReportDocumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// ReportDocument 例外を初期化します。
        /// </summary>
        /// <param name="info">シリアル化オブジェクトのデータ</param>
        /// <param name="context">ストリームのコンテキスト情報</param>
        protected ReportDocumentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }        
    }
}
