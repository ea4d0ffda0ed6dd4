using System;
using System.Runtime.Serialization;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// VMServerが操作可能な状態ではなかった場合にスローされる
    /// </summary>
    [Serializable]
    public class InvalidVMServerException : InvalidStateException
    {
        /// <summary>
        /// 初期化を行う
        /// </summary>
        public InvalidVMServerException()
            : base(Resource.InvalidVMServerException_Default)
        {
        }

        /// <summary>
        /// 指定したメッセージで初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public InvalidVMServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 指定したメッセージ、内部例外で初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外</param>
        public InvalidVMServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズ用コンストラクタ
        /// </summary>
        protected InvalidVMServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
