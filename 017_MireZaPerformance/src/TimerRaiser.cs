namespace MireZa.Performance
{
	using System.Threading;

	/// <summary>
	/// Readies the thread pool the service's timers run on before they start (service start)
	/// and lets it go at the end.
	/// </summary>
	public static class TimerRaiser
	{
		private static int _MinWorker;
		private static int _MinIo;

		public static void Init()
		{
			ThreadPool.GetMinThreads(out _MinWorker, out _MinIo);
			ThreadPool.SetMinThreads(System.Math.Max(_MinWorker, 16), _MinIo);
		}

		public static void End()
		{
			if (_MinWorker > 0)
				ThreadPool.SetMinThreads(_MinWorker, _MinIo);
		}
	}
}
