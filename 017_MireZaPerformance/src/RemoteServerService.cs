/*
 * Acts as the remote entry point that clients call. Each method forwards to a shared object
 * reached through ServiceRegistry, such as Authentication, the running service, its settings
 * objects or the task manager. Most calls sit inside try/finally, so an entry trace (true) and an
 * exit trace (false) are written even when the forwarded call throws. The getters return the
 * objects ServiceRegistry holds, while GetPerformanceStateManager builds a new one for each call.
 * Before handing the configuration out, the ServiceConfiguration property replaces user names with
 * encoded ones and clears passwords.
 */
using System;
using System.Security.Cryptography;
using System.Diagnostics;

/// <summary>
/// Contains the functionality to interface with the Resource Manager, i.e. part that the client connects to.
/// </summary>
namespace MireZa.Performance
{
	/// <summary>
	/// Allows clients of the Resource Manager Service to interface and through it, get instances of
	/// any and all Resource Manager objects.
	/// Implements RemotesServerServiceInterface.
	/// </summary>
	public class RemoteServerService : MarshalByRefObject, RemoteServerServiceInterface
	{
		// ログイン認証
		public bool Logon(byte[] cryptUser, byte[] cryptPass, string machine)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logon", true);
				// The result comes straight from Authentication.Logon. The finally block writes
				// the exit trace after the result is computed and before it reaches the caller.
				return Authentication.Logon(cryptUser, cryptPass, machine);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logon", false);
			}
		}

		// 暗号化ユーザ名とログイン認証
		public bool Logon(byte[] cryptUser, byte[] cryptPass)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logon", true);
				// Works like the overload above but without a machine name. The credentials stay
				// the encrypted byte arrays the client sent.
				return Authentication.Logon(cryptUser, cryptPass);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logon", false);
			}
		}

		// ログアウト
		public void Logout(byte[] cryptUser, string machine)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logout", true);
				// Returns nothing, so a failed logout reaches the client only as an exception,
				// after the exit trace is written.
				Authentication.Logout(cryptUser, machine);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logout", false);
			}
		}

		// 暗号化ユーザ名でログアウト
		public void Logout(byte[] cryptUser)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logout", true);
				// Logs out by the encrypted user name alone, with no machine name.
				Authentication.Logout(cryptUser);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.Logout", false);
			}
		}

		/// <summary>
		/// Returns the ResourceManager object used by the service.
		/// </summary>
		/// <returns>ResourceManager object.</returns>
		public ResourceManagerInterface GetResources()
		{
			try
			{
				// Traced at Verbose, not at the default Info level. These entry and exit lines
				// reach the log file only when the logger admits Verbose.
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetResources", true, TraceLevel.Verbose);
				return ServiceRegistry.Resources;
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetResources", false, TraceLevel.Verbose);
			}
		}

		/// <summary>
		/// Returns the PerformanceSetting object used by the service.
		/// </summary>
		/// <returns>PerformanceSetting object.</returns>
		public PerformanceSettingInterface GetPerformanceSetting()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetPerformanceSetting", true);
				// Returns the shared instance held by ServiceRegistry, so every client gets the
				// same object.
				return ServiceRegistry.PerformanceSetting;
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetPerformanceSetting", false);
			}
		}

		/// <summary>
		/// Returns the PerformanceCollectSetting object used by the service.
		/// </summary>
		/// <returns>PerformanceCollectSetting object.</returns>
		public PerformanceCollectSettingInterface GetPerformanceCollectSetting()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetPerformanceSetting", true);
				// Returns ServiceRegistry.CollectSettingManager typed as the collect-setting
				// interface.
				return ServiceRegistry.CollectSettingManager; 
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetPerformanceSetting", false);
			}
		}

		/// <summary>
		/// Returns the ThresholdSetting object used by the service.
		/// </summary>
		/// <returns>ThresholdSetting object.</returns>
		public ThresholdSettingInterface GetThresholdSetting()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetThresholdSetting", true);
				// Hands out the registry's single threshold settings object.
				return ServiceRegistry.ThresholdSetting;
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.GetThresholdSetting", false);
			}
		}

		/// <summary>
		/// Returns a copy of service configuration object
		/// </summary>
		public ServiceConfiguration ServiceConfiguration
		{
			get
			{
				// All edits below go to the object returned by Copy().
				ServiceConfiguration ret = ServiceRegistry.Service.Config.Copy();
				ConnectionSetting conn = ret.ConnectionSettingInformation;
				// Encodes the user name into CryptUserName with Cryptography.EncodeCryptoString,
				// then nulls the plain name and both password fields. The result carries an
				// encoded user name and no password.
				conn.LinuxAccount.CryptUserName = Cryptography.EncodeCryptoString(conn.LinuxAccount.UserName);
				conn.LinuxAccount.UserName = null;
				conn.LinuxAccount.CryptPassword = null;
				conn.LinuxAccount.Password = null;
				// Applies the same treatment to the Windows account.
				conn.WindowsAccount.CryptUserName = Cryptography.EncodeCryptoString(conn.WindowsAccount.UserName);
				conn.WindowsAccount.UserName = null;
				conn.WindowsAccount.CryptPassword = null;
				conn.WindowsAccount.Password = null;
				return ret;
			}
		}

		public void SetServiceConfiguration(ServiceConfiguration config)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.SetServiceConfiguration", true);
				// Passes the whole configuration to the service's SetConfig without checking it
				// here.
				ServiceRegistry.Service.SetConfig(config);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.SetServiceConfiguration", false);
			}
		}

		/// <summary>
		/// Returns a new PerformanceStateManager object attached to the server.
		/// </summary>
		/// <returns>PerformanceStateManager object.</returns>
		public PerformanceStateManagerInterface GetPerformanceStateManager(string hostname)
		{
				// Builds a new PerformanceStateManager on every call, with no tracing. This class
				// keeps no reference to it.
				PerformanceStateManager ret = new PerformanceStateManager(hostname); 
				return ret;
		}

		/// <summary>
		/// Returns a new PerformanceStateManager object attached to the server.
		/// </summary>
		/// <returns>PerformanceStateManager object.</returns>
		public PerformanceStateManagerInterface GetPerformanceStateManager(string hostname, string uri)
		{
			// This variant also passes a URI to the new manager.
			PerformanceStateManager ret = new PerformanceStateManager(hostname, uri);
			return ret;
		}

		/// <summary>
		/// Returns the time in UTC
		/// </summary>
		public DateTime CurrentTime
		{
			get
			{
				// Uses UTC so the value does not depend on the server's time zone.
				return DateTime.UtcNow;
			}
		}

		/// <summary>
		/// コレクト、通知の一時停止
		/// </summary>
		public void ServicePause()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.ServicePause", true);
				// The call runs inside try/finally, so the exit trace is written even if the pause
				// throws.
				ServiceRegistry.Service.ServicePause();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.ServicePause", false);
			}
		}

		/// <summary>
		/// コレクト、通知の一時停止解除
		/// </summary>
		public void ServiceContinue()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.ServiceContinue", true);
				// Traced the same way as ServicePause.
				ServiceRegistry.Service.ServiceContinue();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.ServiceContinue", false);
			}
		}

		/// <summary>
		/// 現在の状態を返す
		/// </summary>
		public RmServiceStatus Status
		{
			get
			{
				// Read from the service on every access, with no tracing.
				return ServiceRegistry.Service.Status;
			}
		}

		/// <summary>
		/// 正常に接続できるか確認
		/// </summary>
		public void ConnectCheck(string server, string uri)
		{
			// Has no tracing and no try/finally, so any exception reaches the caller with no exit
			// trace.
			ServiceRegistry.Service.ConnectCheck(server, uri);
		}

		/// <summary>
		/// コンソールのＵＲＩを設定
		/// </summary>
		/// <param name="uri">コンソールのＵＲＩ</param>
		public void AddConsoleUri(string uri)
		{
			try
			{
				// The entry trace puts the URI into the message at Info level. The exit trace
				// below logs only the method name.
				ServiceRegistry.Service.WriteTrace("RemoteServerService.AddConsoleUri [Uri:{0}]", true, TraceLevel.Info, uri);
				ServiceRegistry.Service.AddConsoleUri(uri);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.AddConsoleUri", false);
			}
		}

		/// <summary>
		/// コンソールのＵＲＩを削除
		/// </summary>
		/// <param name="uri">コンソールのＵＲＩ</param>
		public void RemoveConsoleUri(string uri)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.RemoveConsoleUri [Uri:{0}]", true, TraceLevel.Info, uri);
				// Forwards removal to the service, traced the same way as AddConsoleUri.
				ServiceRegistry.Service.RemoveConsoleUri(uri);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.RemoveConsoleUri", false);
			}
		}

		/// <summary>
		/// 通知受け取りオブジェクトのＵＲＩを設定
		/// </summary>
		/// <param name="server">コンソールを実行しているＩＰアドレスまたはホスト名</param>
		/// <param name="uri">通知受け取りオブジェクトのＵＲＩ</param>
		public void AddReceiveNotice(string server, string uri)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.AddReceiveNotice", true);
				// Passes both the host and the URI on. The server part is what SendNotice hands to
				// each notifier later.
				ServiceRegistry.Service.AddReceiveNotice(server, uri);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.AddReceiveNotice", false);
			}
		}

		/// <summary>
		/// 通知受け取りオブジェクトのＵＲＩを削除
		/// </summary>
		/// <param name="server">コンソールを実行しているＩＰアドレスまたはホスト名</param>
		/// <param name="uri">通知受け取りオブジェクトのＵＲＩ</param>
		public void RemoveReceiveNotice(string server, string uri)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.RemoveReceiveNotice", true);
				ServiceRegistry.Service.RemoveReceiveNotice(server, uri);
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("RemoteServerService.RemoveReceiveNotice", false);
			}
		}

		#region コンソールとサーバの互換性を確認

		/// <summary>
		/// コンソールとサーバの互換性を確認
		/// </summary>
		/// <returns>互換性</returns>
		public string CheckVersion()
		{
			// Returns a constant and reads no state or configuration.
			string ret = "5.5";
			return ret;
		}

		#endregion

		#region コンソールとサーバの接続とユーザログイン認証

		/// <summary>
		/// 接続とユーザログイン認証
		/// </summary>
		/// <param name="server">サーバ名</param>
		/// <param name="uri">戻りのURI</param>
		public void LogonCheck(string server, string uri)
		{
			// 接続確認のタスクを登録する
			TaskFactory tf = new TFLogon(server, uri);
			// 登録する
			ServiceRegistry.TaskManager.Add(tf);
		}

		#endregion

	}
}
