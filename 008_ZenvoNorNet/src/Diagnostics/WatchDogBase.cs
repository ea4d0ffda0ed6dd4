using System;

namespace ZenvoNor.Net.Diagnostics
{
	/// <summary>
	/// Timeout monitoring: a watch dog raises <see cref="Balked"/> when <see cref="Timeout"/> passes
	/// without a <see cref="Stay"/>.
	/// </summary>
	public abstract class WatchDogBase
	{
		/// <summary>Time to monitor.</summary>
		public TimeSpan Timeout { get; set; }

		/// <summary>Raised with the time the timeout was detected.</summary>
		public event EventHandler<BalkedEventArgs> Balked;

		public abstract void Start ();
		public abstract void Stop ();
		public abstract void Stay ();

		protected virtual void OnBalked (DateTime signalTime)
		{
			var handler = Balked;
			if (handler != null) {
				handler (this, new BalkedEventArgs (signalTime));
			}
		}
	}

	public class BalkedEventArgs : EventArgs
	{
		public DateTime SignalTime { get; private set; }

		public BalkedEventArgs (DateTime signalTime)
		{
			SignalTime = signalTime;
		}
	}
}
