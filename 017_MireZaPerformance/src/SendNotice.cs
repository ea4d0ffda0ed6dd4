/*
 * Keeps the set of notice receivers, each a server name plus a base URI, and pushes notifications
 * to them over .NET Remoting. Add, remove and check compare both parts without regard to case,
 * under lock(this). NotifyClient works on a copied snapshot of the list, so its remote calls run
 * without holding the lock. Afterwards it drops receivers that failed with network or remoting
 * errors.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.Remoting;

namespace MireZa.Performance
{
	public class UriInformation
	{
		public string Server;
		public string Uri;
		public UriInformation(string server, string uri)
		{
			Server = server;
			Uri = uri;
		}
	}

	public class SendNotice : MarshalByRefObject
	{
		private ArrayList _ReceiveNoticeUris;

		public SendNotice()
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.SendNotice", true);
				_ReceiveNoticeUris = new ArrayList();
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.SendNotice", false);
			}
		}

		/// <summary>
		/// Fills a new ArrayList under the lock, so callers can iterate it while other threads add
		/// or remove entries.
		/// </summary>
		public ArrayList ReceiveNoticeUris
		{
			get
			{
				lock (this)
				{
					ArrayList ret = new ArrayList();
					foreach (UriInformation uri in _ReceiveNoticeUris)
					{
						ret.Add(uri);
					}
					return ret;
				}
			}
		}

		public void AddReceiveNotice(string server, string uri)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.AddReceiveNotice [Server:{0}] [Uri:{1}]", true, TraceLevel.Info, server, uri);
				lock (this)
				{
					UriInformation tmp = null;
					foreach (UriInformation ui in _ReceiveNoticeUris)
					{
						// Matching ignores case on both fields, so "HostA" and "hosta" count as
						// the same server.
						if (String.Compare(ui.Server, server, true) == 0 &&
							String.Compare(ui.Uri, uri, true) == 0)
						{
							tmp = ui;
							break;
						}
					}
					// A duplicate returns early, and the finally block still writes the exit
					// trace.
					if (tmp != null)
						return;
					_ReceiveNoticeUris.Add(new UriInformation(server, uri));
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.AddReceiveNotice", false);
			}
		}

		public void RemoveReceiveNotice(string server, string uri)
		{
			try
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.RemoveReceiveNotice [Server:{0}] [Uri:{1}]", true, TraceLevel.Info, server, uri);
				lock (this)
				{
					UriInformation tmp = null;
					foreach (UriInformation ui in _ReceiveNoticeUris)
					{
						if (String.Compare(ui.Server, server, true) == 0 &&
							String.Compare(ui.Uri, uri, true) == 0)
						{
							tmp = ui;
							break;
						}
					}
					if (tmp != null)
					{
						_ReceiveNoticeUris.Remove(tmp);
					}
					else
					{
						// A URI that is not registered is logged as a warning and does not raise
						// an error.
						ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,																			"SendNotice.RemoveReceiveNotice",																			String.Format("Not Found URI[{0}].", uri));
					}
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.RemoveReceiveNotice", false);
			}
		}

		public bool Check(string server, string uri)
		{
			// Declared outside the try so the exit trace in finally can report the result.
			bool ret = false;
			try
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.Check [Server:{0}] [Uri:{1}]", true, TraceLevel.Verbose, server, uri);
				lock (this)
				{
					// 存在チェック
					foreach (UriInformation ui in _ReceiveNoticeUris)
					{
						if (String.Compare(ui.Server, server, true) == 0 &&
							String.Compare(ui.Uri, uri, true) == 0)
						{
							ret = true;
							break;
						}
					}
				}
				return ret;
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("SendNotice.Check : {0}", false, TraceLevel.Verbose, ret);
			}
		}

		public void NotifyClient(NotifyClient intf, params object[] args)
		{
			ArrayList errors = new ArrayList();
			foreach (UriInformation ui in ReceiveNoticeUris)
			{
				try
				{
					// GetObject only builds a proxy, so a connection failure shows up on the
					// Notify call.
					ReceiveNotice obj = (ReceiveNotice)Activator.GetObject(typeof(ReceiveNotice), ui.Uri + "/SystemMonitorPerformance/ReceiveNotice");
					intf.Notify(obj, ui.Server, args);
				}
				catch (Exception e)
				{
					if (e is SocketException ||
						e is RemotingException ||
						e is ConnectionException)
					{
						ServiceRegistry.Service.Notify((int)EventLogEntryID.FailedRemoteConnect, e.Message, false, ui.Uri);
						errors.Add(ui);
					}
					else
					{
						ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString,																			"SendNotice.NotifyClient",																			e.Message);
						// Rethrowing ends the loop. Later receivers get nothing, and failures
						// already collected in errors are not removed.
						throw;
					}
				}
			}
			lock (this)
			{
				foreach (UriInformation ui in errors)
				{
					try
					{
						// RemoveReceiveNotice may already have removed this entry after the
						// snapshot was taken. ArrayList.Remove ignores an item that is not
						// present.
						_ReceiveNoticeUris.Remove(ui);
					}
					catch { }
				}
			}
		}

	}
}
