using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// 対象となるDataCenter上に同じ名前のVMやVMServerがあった場合にスローされる
    /// </summary>
    [Serializable]
    public class DuplicateNameException : OperationException
    {
        /// <summary>
        /// 初期化を行う
        /// </summary>
        public DuplicateNameException()
            : base(Resource.DuplicateNameException_Default)
        {
        }

        /// <summary>
        /// 指定したメッセージで初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public DuplicateNameException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 指定したメッセージ、内部例外で初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外</param>
        public DuplicateNameException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズ用コンストラクタ
        /// </summary>
        protected DuplicateNameException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
