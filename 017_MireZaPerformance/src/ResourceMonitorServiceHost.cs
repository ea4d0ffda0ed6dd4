namespace MireZa.Performance
{
	using System;
	using System.ServiceProcess;
	using System.Threading;

	/// <summary>
	/// The process of the resource monitor service: "SystemMonitor Performance Service" under a
	/// service manager (mono-service here), or in a console with -console, until Ctrl+C.
	/// The settings (rm_database.xml, rm_service_init.xml and the data files) are read beside the
	/// program.
	/// </summary>
	public class ResourceMonitorServiceHost : ServiceBase
	{
		public const string Name = "SystemMonitor Performance Service";

		private ResourceMonitorService _Service;

		public ResourceMonitorServiceHost()
		{
			ServiceName = Name;
			CanPauseAndContinue = true;
			CanStop = true;
		}

		public static int Main(string[] args)
		{
			if (args.Length > 0 && (args[0] == "-console" || args[0] == "/console"))
			{
				ResourceMonitorServiceHost host = new ResourceMonitorServiceHost();
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
				{
					e.Cancel = true;
					stop.Set();
				};
				host.Start();
				host._Service.ChangedStop += delegate { stop.Set(); };
				Console.WriteLine("{0} started; Ctrl+C stops it.", Name);
				stop.WaitOne();
				host.End();
				return 0;
			}
			ServiceBase.Run(new ResourceMonitorServiceHost());
			return 0;
		}

		/// <summary>
		/// Starts the service; a console's pause or continue (ServicePause, ServiceContinue)
		/// pauses or continues it.
		/// </summary>
		public void Start()
		{
			_Service = new ResourceMonitorService();
			_Service.ChangedPause += delegate { _Service.Pause(); };
			_Service.ChangedContinue += delegate { _Service.Continue(); };
			_Service.Init();
		}

		public void End()
		{
			if (_Service != null)
			{
				_Service.End();
				_Service = null;
			}
		}

		protected override void OnStart(string[] args)
		{
			Start();
			_Service.ChangedStop += delegate { new Thread(base.Stop).Start(); };
		}

		protected override void OnStop()
		{
			End();
		}

		protected override void OnPause()
		{
			_Service.Pause();
		}

		protected override void OnContinue()
		{
			_Service.Continue();
		}
	}
}
