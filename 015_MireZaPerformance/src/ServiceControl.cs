/*
 * Starts and stops one named Windows service through ServiceController. Each operation waits up to
 * 30 seconds for the target status. Before stopping or starting, it raises DescribeHandle with a
 * progress text from RmtoolStr. Failures, including a timeout from WaitForStatus, are logged with
 * a stack trace and rethrown.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
namespace MireZa.Performance
{
	/// <summary>
	/// 控制服務 
	/// </summary>
	public class ServiceControl
	{
		System.ServiceProcess.ServiceController _Service;

		/// <summary>
		/// 說明事件
		/// </summary>
		public event DescrebeHandle DescribeHandle;
		public ServiceControl(string serviceName)
		{
			_Service = new ServiceController(serviceName);
		}
		public bool IsServiceStart()
		{
			// Any status other than Stopped counts as started, including StartPending, StopPending
			// and Paused.
			if (_Service.Status!= ServiceControllerStatus.Stopped)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		public void StopService()
		{
			// Raised before the early return, so listeners see the description even when the
			// service is already stopped.
			this.DescribeHandle(this,new DescribeEventArgs(RmtoolStr.DescribeStopService));

			if (_Service.Status == ServiceControllerStatus.Stopped)
			{
				return;		//已經STOP了，就不用STOP
			}

			try
			{
				ToolResource.Log.WriteTrace("ServiceControl.StopService", true);
				_Service.Stop();

				System.TimeSpan timeOut = new TimeSpan(0, 0, 30);
				// WaitForStatus throws System.ServiceProcess.TimeoutException after 30 seconds;
				// the catch logs it and rethrows.
				_Service.WaitForStatus(ServiceControllerStatus.Stopped, timeOut);
			}
			catch (System.Exception ex)
			{
				ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString,
					"ServiceControl.StopService",
					ex.Message, ex.StackTrace);
				throw;
			}
			finally
			{
				ToolResource.Log.WriteTrace("ServiceControl.StopService", false);
			}
		}
		public void StartService()
		{
			this.DescribeHandle(this,new DescribeEventArgs(RmtoolStr.DescribeStartService));
			try
			{
				ToolResource.Log.WriteTrace("ServiceControl.StartService", true);
				// No early return for an already running service, unlike StopService; any
				// exception from Start is logged and rethrown.
				_Service.Start();
				System.TimeSpan timeOut = new TimeSpan(0, 0, 30);
				_Service.WaitForStatus(ServiceControllerStatus.Running, timeOut);
			}
			catch (System.Exception ex)
			{
				ToolResource.Log.WriteLine(TraceLevel.Error, RmtoolStr.LoggingErrorMessageTraceFormatString,
					"ServiceControl.StartService",
					ex.Message, ex.StackTrace);
				throw;
			}
			finally
			{
				ToolResource.Log.WriteTrace("ServiceControl.StartService", false);
			}
		}
	}//end of class ServiceControl
}//end of namespace
