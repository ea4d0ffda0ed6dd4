/*
 * Contract for a watcher tied to one manager: callers start, watch or abort it and read its wait
 * handle and state flags, and it raises Finished; any exception from watching is kept in
 * Exception.
 */
using System;
using System.Threading;
using ZenvoNor.Model;

namespace ZenvoNor.Provider {
	public interface IWatcher {
		event EventHandler Finished;
		EventWaitHandle WaitHandle { get; set; }
		Manager Manager { get; }
		bool IsExpired { get; }
		bool IsRegistered { get; set; }
		bool Aborted { get; }
		/// <summary>
		/// 監視中に発生した例外を格納する
		/// </summary>
		Exception Exception { get; }
		void Watch();
		void Abort();
		void Start();
	}
}
