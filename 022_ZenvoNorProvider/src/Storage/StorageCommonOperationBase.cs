/*
 * Base class for storage operations. It stores a logging delegate and up to three lock objects
 * taken from its constructors, and provides an empty default Worker. Its logging wrappers do
 * nothing when the delegate is null and swallow anything the delegate throws. ParseException
 * returns cancellation, timeout, unsupported and operation exceptions unchanged. It logs other
 * exceptions, converts data-access and CLI exceptions into operation exceptions, and returns the
 * rest unchanged.
 */
using System;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>
    /// Snap Shotの公開および削除を行うプロバイダの共通機能を提供する基本クラス
    /// </summary>
    public abstract class StorageCommonOperationBase : OperationBase
    {
        /// <summary>
        /// ロギングデリゲート
        /// </summary>
        private Action<string, DLevel, string, System.Exception> logAction;

        /// <summary>
        /// 間接オペレーション用ロックオブジェクト
        /// </summary>
        protected object addDelLockObj;

        /// <summary>
        /// 収集用ロックオブジェクト
        /// </summary>
        protected object collectLockObj;

        /// <summary>
        /// 各オペレーション用ロックオブジェクト
        /// </summary>
        protected object opeLockObj;

        /// <summary>
        /// オペレーション名を取得
        /// </summary>
        public string Name
        {
            // GetType returns the runtime type, so derived operations report their own class name,
            // for example ModifyDiskArray.
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャー</param>
        /// <param name="logAct">ロギングアクション</param>
        public StorageCommonOperationBase(Manager manager, Action<string, DLevel, string, Exception> logAct)
            : base(manager, false)
        {
            // With this constructor all three lock fields stay null, so derived code that checks
            // them runs unlocked.
            this.logAction = logAct;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャー</param>
        /// <param name="opeLock">ロックオブジェクト</param>
        /// <param name="logAct">ロギングアクション</param>
        public StorageCommonOperationBase(Manager manager, object opeLock, Action<string, DLevel, string, Exception> logAct)
            : base(manager, false)
        {
            // Only the operation lock is set; the add/delete and collection locks stay null.
            this.opeLockObj = opeLock;
            this.logAction = logAct;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">マネージャー</param>
        /// <param name="opeLock">ロックオブジェクト</param>
        /// <param name="addDel">間接オペレーションロックオブジェクト</param>
        /// <param name="collect">収集ロックオブジェクト</param>
        /// <param name="logAct">ロギングアクション</param>
        public StorageCommonOperationBase(Manager manager, object opeLock, object addDel, object collect, Action<string, DLevel, string, Exception> logAct)
            : base(manager, false)
        {
            // Any of the three locks may be null, and derived code checks each lock before using
            // it.
            this.opeLockObj = opeLock;
            this.addDelLockObj = addDel;
            this.collectLockObj = collect;
            this.logAction = logAct;
        }

        /// <summary>
        /// オペレーション本体
        /// </summary>
        protected override void Worker()
        {
        }

        /// <summary>
        /// ログ出力（メッセージのみ）
        /// ロギングデリゲートを用いてログ出力を行う
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="lvl">ログレベル</param>
        /// <param name="message">メッセージ</param>
        protected void Logging(string methodName, DLevel lvl, string message)
        {
            try
            {
                // A null delegate disables logging, and the empty catch keeps a failing delegate
                // from breaking the operation.
                if (this.logAction != null)
                {
                    this.logAction.Invoke(methodName, lvl, message, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ログ出力（例外のみ）
        /// ロギングデリゲートを用いてログ出力を行う
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="lvl">ログレベル</param>
        /// <param name="e">例外</param>
        protected void Logging(string methodName, DLevel lvl, Exception e)
        {
            // Same guard as the message overload; the message argument is passed as null.
            try
            {
                if (this.logAction != null)
                {
                    this.logAction.Invoke(methodName, lvl, null, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ログ出力（メッセージ + 例外）
        /// ロギングデリゲートを用いてログ出力を行う
        /// </summary>
        /// <param name="methodName">メソッド名</param>
        /// <param name="lvl">ログレベル</param>
        /// <param name="message">メッセージ</param>
        /// <param name="e">例外</param>
        protected void Logging(string methodName, DLevel lvl, string message, Exception e)
        {
            // Same guard as the other overloads, with both the message and the exception
            // forwarded.
            try
            {
                if (this.logAction != null)
                {
                    this.logAction.Invoke(methodName, lvl, message, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 例外変換処理
        /// </summary>
        /// <param name="methodname">例外発生メソッド名</param>
        /// <param name="e">例外</param>
        /// <returns>変換例外</returns>
        public Exception ParseException(string methodname, Exception e)
        {
            // Set only by the two conversion branches; the other paths return e itself.
            System.Exception operEx = null;

            // These types are returned as they are and without logging, so an OperationException
            // built earlier keeps its message and is not logged twice.
            if ((e is NotSupportedException) ||
                (e is TimeoutException) ||
                (e is System.Threading.ThreadAbortException) ||
                (e is OperationException))
            {
                return e;
            }

            // Every exception that gets past the pass-through check is logged at ERROR before it
            // is mapped.
            Logging(methodname, DLevel.ERROR, e.Message, e);

            // A DataAccessException becomes a CmdbOperationException with the same message, and
            // the original is kept as the inner exception.
            if (e is ZenvoNor.DataAccessException)
            {
                operEx = new CmdbOperationException(e.Message, e);
            }
            else if (e is iSMCLIException)
            {
                // An iSMCLIException becomes an OperationException with the same message, and the
                // original is kept as the inner exception.
                operEx = new OperationException(e.Message, e);
            }
            else
            {
                // Any other exception type is returned unchanged, after the ERROR log above.
                return e;
            }

            return operEx;
        }
    }
}
