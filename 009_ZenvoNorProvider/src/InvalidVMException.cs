using System;
using System.Runtime.Serialization;
using ZenvoNor.ConfigurationManagement;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// VMが操作可能な状態ではなかった場合にスローされる
    /// </summary>
    [Serializable]
    public class InvalidVMException : InvalidStateException
    {
        /// <summary>
        /// 初期化を行う
        /// </summary>
        public InvalidVMException()
            : base(Resource.InvalidVMException_Default)
        {
        }

        /// <summary>
        /// 指定したメッセージで初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public InvalidVMException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 指定したメッセージ、内部例外で初期化を行う
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外</param>
        public InvalidVMException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズ用コンストラクタ
        /// </summary>
        protected InvalidVMException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
