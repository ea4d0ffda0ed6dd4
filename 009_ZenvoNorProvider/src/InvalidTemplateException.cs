using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// テンプレートが操作可能な状態ではなかった場合にスローされる
    /// </summary>
    [Serializable]
    public class InvalidTemplateException : InvalidStateException
    {
        /// <summary>
        /// 初期化を行う
        /// </summary>
        public InvalidTemplateException()
            : base(Resource.InvalidTemplateException_Default)
        {
        }

        /// <summary>
        /// 指定したメッセージで初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public InvalidTemplateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 指定したメッセージ、内部例外で初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外</param>
        public InvalidTemplateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズ用コンストラクタ
        /// </summary>
        protected InvalidTemplateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
