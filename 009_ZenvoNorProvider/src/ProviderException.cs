using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// Providerのスーパークラスです。
    /// </summary>
    [Serializable]
    public class OperationException : Exception, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public OperationException()
            : base(Resource.OperationException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public OperationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public OperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected OperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Providerの状態エラーを示す例外クラスです。
    /// </summary>
    [Serializable]
    public class InvalidStateException : OperationException, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public InvalidStateException()
            : base(Resource.InvalidStateException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public InvalidStateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public InvalidStateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected InvalidStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Providerの接続エラーを示す例外クラスです。
    /// </summary>
    [Serializable]
    public class ConnectionException : OperationException, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public ConnectionException()
            : base(Resource.ConnectionException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public ConnectionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public ConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected ConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// 管理対象に接続処理が失敗した場合を示す接続エラー例外クラスです。
    /// </summary>
    [Serializable]
    public class TargetNotRespondingException : ConnectionException, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public TargetNotRespondingException()
            : base(Resource.TargetNotRespondingException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public TargetNotRespondingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public TargetNotRespondingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected TargetNotRespondingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Providerの認証エラーを示す例外クラスです。
    /// </summary>
    [Serializable]
    public class CertificationException : OperationException, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CertificationException()
            : base(Resource.CertificationException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public CertificationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public CertificationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected CertificationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// CMDBの操作が失敗した際の例外クラスです。
    /// </summary>
    [Serializable]
    public class CmdbOperationException : OperationException, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CmdbOperationException()
            : base(Resource.CmdbOperationException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public CmdbOperationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public CmdbOperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="innerException">内部の例外情報です。</param>
        public CmdbOperationException(Exception innerException)
            : base(string.Format(Resource.CmdbOperationException_WithDetail, innerException.Message), innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected CmdbOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// CMDBの資産予約に失敗した場合の例外クラスです。
    /// </summary>
    [Serializable]
    public class CmdbReservationException : CmdbOperationException, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CmdbReservationException()
            : base(Resource.CmdbReservationException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public CmdbReservationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public CmdbReservationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected CmdbReservationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// SSCが発生させる例外のスーパークラスです。 可能な限りOperationExceptionを使うようにしてください。
    /// </summary>
    [Serializable]
    public class OperationRequestException : Exception, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public OperationRequestException()
            : base(Resource.OperationRequestException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public OperationRequestException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public OperationRequestException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected OperationRequestException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// SSCが発生させる例外のスーパークラスです。
    /// </summary>
    [Serializable]
    public class OperationInternalException : Exception, ISerializable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public OperationInternalException()
            : base(Resource.OperationInternalException_Default)
        {
        }

        /// <summary>
        /// メッセージを引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        public OperationInternalException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージと、内部の例外情報を引数に渡します。
        /// </summary>
        /// <param name="message">メッセージです。</param>
        /// <param name="innerException">内部の例外情報です。</param>
        public OperationInternalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// シリアライズしたオブジェクトのデータから、指定された例外クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化したフラグ、デフォルトの例外用です。</param>
        /// <param name="context">発生元、転送先を表します。</param>
        protected OperationInternalException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
