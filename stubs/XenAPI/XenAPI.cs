// Stand-in for the XenServer management API client (XenAPI over XML-RPC): no XenServer pool
// here. It holds an inventory of pools (XenInventory: the pool master's address, its account,
// and its hosts with their data sources, metrics and storage) and answers the calls the
// resource monitor service makes: log in and out, hosts and their records, data sources and
// their current values, the host's storage (PBD -> SR) and the pool list.
namespace XenAPI
{
	using System;
	using System.Collections.Generic;

	public class XenRef<T>
	{
		public readonly string opaque_ref;

		public XenRef(string opaqueRef)
		{
			opaque_ref = opaqueRef;
		}

		public override bool Equals(object obj)
		{
			XenRef<T> other = obj as XenRef<T>;
			return other != null && other.opaque_ref == opaque_ref;
		}

		public override int GetHashCode()
		{
			return opaque_ref == null ? 0 : opaque_ref.GetHashCode();
		}
	}

	public class Failure : Exception
	{
		public readonly List<string> ErrorDescription;

		public Failure(params string[] errorDescription)
			: base(string.Join(" ", errorDescription))
		{
			ErrorDescription = new List<string>(errorDescription);
		}
	}

	public class Data_source
	{
		public string name_label = "";
		public double value;
	}

	public class SR
	{
		public string type = "";
		public long physical_size;
		public long physical_utilisation;

		public static SR get_record(Session session, XenRef<SR> sr)
		{
			return session.Inventory.Find<SR>(sr.opaque_ref);
		}
	}

	public class PBD
	{
		public XenRef<SR> SR;

		public static XenRef<SR> get_SR(Session session, XenRef<PBD> pbd)
		{
			return session.Inventory.Find<PBD>(pbd.opaque_ref).SR;
		}
	}

	public class Host_metrics
	{
		public bool live = true;

		public static Host_metrics get_record(Session session, XenRef<Host_metrics> metrics)
		{
			return session.Inventory.Find<Host_metrics>(metrics.opaque_ref);
		}
	}

	public class Host
	{
		public string address = "";
		public XenRef<Host_metrics> metrics;
		public List<XenRef<PBD>> PBDs = new List<XenRef<PBD>>();
		public List<Data_source> data_sources = new List<Data_source>();

		public static List<XenRef<Host>> get_all(Session session)
		{
			return session.Inventory.All<Host>();
		}

		public static Host get_record(Session session, XenRef<Host> host)
		{
			return session.Inventory.Find<Host>(host.opaque_ref);
		}

		public static List<XenRef<PBD>> get_PBDs(Session session, XenRef<Host> host)
		{
			return get_record(session, host).PBDs;
		}

		public static List<Data_source> get_data_sources(Session session, XenRef<Host> host)
		{
			return get_record(session, host).data_sources;
		}

		public static double query_data_source(Session session, XenRef<Host> host, string data_source)
		{
			foreach (Data_source source in get_record(session, host).data_sources)
			{
				if (source.name_label == data_source)
					return source.value;
			}
			throw new Failure("INTERNAL_ERROR", "data source " + data_source + " not found");
		}
	}

	public class Pool
	{
		public static List<XenRef<Pool>> get_all(Session session)
		{
			return session.Inventory.All<Pool>();
		}
	}

	/// <summary>
	/// One pool of the inventory: its master's account and its objects by reference.
	/// </summary>
	public class XenPool
	{
		public string UserName = "";
		public string Password = "";
		public readonly Dictionary<string, object> Objects = new Dictionary<string, object>();

		public XenRef<T> Add<T>(string opaqueRef, T obj)
		{
			lock (Objects)
			{
				Objects[opaqueRef] = obj;
			}
			return new XenRef<T>(opaqueRef);
		}

		internal T Find<T>(string opaqueRef) where T : class
		{
			object obj;
			lock (Objects)
			{
				if (opaqueRef != null && Objects.TryGetValue(opaqueRef, out obj) && obj is T)
					return (T)obj;
			}
			throw new Failure("HANDLE_INVALID", typeof(T).Name, opaqueRef ?? "");
		}

		internal List<XenRef<T>> All<T>()
		{
			List<XenRef<T>> refs = new List<XenRef<T>>();
			lock (Objects)
			{
				foreach (KeyValuePair<string, object> pair in Objects)
				{
					if (pair.Value is T)
						refs.Add(new XenRef<T>(pair.Key));
				}
			}
			return refs;
		}
	}

	/// <summary>
	/// The pools the stand-in answers for, by the master's name or address.
	/// </summary>
	public static class XenInventory
	{
		public static readonly Dictionary<string, XenPool> Pools = new Dictionary<string, XenPool>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// The transport of a session (its keep-alive is turned off before logging out).
	/// </summary>
	public class Proxy
	{
		public bool KeepAlive = true;
	}

	public class Session
	{
		protected Proxy proxy = new Proxy();
		private readonly string _Host;
		private XenPool _Pool;

		public Session(int timeout, string host, int port)
		{
			_Host = host;
		}

		internal XenPool Inventory
		{
			get
			{
				if (_Pool == null)
					throw new Failure("SESSION_INVALID", _Host);
				return _Pool;
			}
		}

		public void login_with_password(string username, string password)
		{
			XenPool pool;
			lock (XenInventory.Pools)
			{
				if (!XenInventory.Pools.TryGetValue(_Host, out pool))
					throw new System.Net.WebException("Unable to connect to the remote server " + _Host);
			}
			if (pool.UserName != username || pool.Password != password)
				throw new Failure("SESSION_AUTHENTICATION_FAILED", username, "Authentication failure");
			_Pool = pool;
		}

		public void logout()
		{
			_Pool = null;
		}
	}
}
