/*
 * Runs a full collection by creating a CollectStorage, copying this operation's notified events to
 * it and invoking it on the current thread. Completion is then reported with that operation's
 * cancel flag and exception. A thread abort is reported as a cancellation, and any other exception
 * goes through ParseException.
 */
using System;
using System.Reflection;
using System.Threading;

using ZenvoNor;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
	// =======================================================================================
	/// <summary>CollectAll</summary>
	// =======================================================================================
	internal class CollectAll : ClarixProviderBase, ICollectAll
	{
		// =======================================================================================
		/// <summary>コンストラクタ</summary>
		// =======================================================================================
		public CollectAll()  : base( null, true )
		{
		}

		// =======================================================================================
		/// <summary>ワーカー</summary>
		/// <exception cref="System.Exception">例外が発生</exception>
		// =======================================================================================
		protected override void Worker()
		{
			try
			{
				ClarixProviderLog.DebugLog( MethodBase.GetCurrentMethod().ReflectedType.Name,
											DLevel.TRACE, string.Format( Resources.TraceCollectAll, Resources.Start ) );

				CollectStorage collectStorage = new CollectStorage();
				// The copy happens before Invoke, so the events are in place for the whole run.
				collectStorage.CopyNotifiedEvents(this);

				collectStorage.Invoke();
				// Passes on the inner operation's outcome instead of treating it as this
				// operation's own failure.
				base.OperationCompleted( collectStorage.Canceled, collectStorage.Exception );
				ClarixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name,
											DLevel.TRACE, string.Format( Resources.TraceCollectAll, Resources.End ) );
			}
			catch ( ThreadAbortException )
			{
				//スレッド終了は正常系とする
				ClarixProviderLog.DebugLog( Name, DLevel.TRACE, string.Format( Resources.TraceOperationCanceled, Name ) );
				// Reports the abort as canceled with no exception. The runtime still re-raises
				// ThreadAbortException when this block ends.
				base.OperationCompleted( true, null );
			}
			catch ( Exception e )
			{
				// Other exceptions are converted by ParseException and thrown.
				throw ParseException( this.Name, e );
			}
		}
	}
}
