// Stand-in for the vSphere Web Services SDK client (VimApi), the part the VMware provider (024)
// calls: the service content, the session log-in, and the property collector, which reads the
// properties of the managed objects (folders, datacenters, hosts, virtual machines, datastores,
// tasks) that each inventory host holds (VimHost.Objects), following the traversal specs it is
// given.
namespace VimApi
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;

	public class AboutInfo
	{
		public string name;
		public string fullName;
		public string version;
		public string build;
		public string apiType;
		public string instanceUuid;
	}

	public class UserSession
	{
		public string key;
		public string userName;
		public DateTime loginTime;
		public string locale;
		public string messageLocale;
	}

	public class ServiceContent
	{
		public AboutInfo about;
		public ManagedObjectReference rootFolder;
		public ManagedObjectReference propertyCollector;
		public ManagedObjectReference sessionManager;
		public ManagedObjectReference licenseManager;
		public ManagedObjectReference fileManager;
		public ManagedObjectReference virtualDiskManager;
		public ManagedObjectReference guestOperationsManager;
		public ManagedObjectReference eventManager;
		public ManagedObjectReference alarmManager;
		public ManagedObjectReference perfManager;
	}

	public class SelectionSpec
	{
		public string name;
	}

	public class TraversalSpec : SelectionSpec
	{
		public string type;
		public string path;
		public bool skip;
		public bool skipSpecified;
		public SelectionSpec[] selectSet;
	}

	public class PropertySpec
	{
		public string type;
		public bool all;
		public string[] pathSet;
	}

	public class ObjectSpec
	{
		public ManagedObjectReference obj;
		public bool skip;
		public SelectionSpec[] selectSet;
	}

	public class PropertyFilterSpec
	{
		public PropertySpec[] propSet;
		public ObjectSpec[] objectSet;
	}

	public class DynamicProperty
	{
		public string name;
		public object val;
	}

	public class LocalizedMethodFault
	{
		public object fault;
		public string localizedMessage;
	}

	public class MissingProperty
	{
		public string path;
		public LocalizedMethodFault fault;
	}

	public class ObjectContent
	{
		public ManagedObjectReference obj;
		public DynamicProperty[] propSet;
		/// <summary>
		/// RetrieveProperties in this stub never fills missingSet, while vSphere lists there each
		/// requested property path it could not read, together with its fault.
		/// </summary>
		public MissingProperty[] missingSet;
	}

	/// <summary>
	/// One managed object of a host's inventory: its type, its id and its properties by path
	/// ("name", "runtime.powerState", "childEntity", ...).
	/// </summary>
	public class VimObject
	{
		public string Type;
		public string Value;
		public Dictionary<string, object> Properties = new Dictionary<string, object>();

		public ManagedObjectReference Ref
		{
			get { return new ManagedObjectReference { type = Type, Value = Value }; }
		}
	}

	public partial class VimHost
	{
		/// <summary>What the host answers it is (apiType "VirtualCenter" or "HostAgent").</summary>
		public AboutInfo About = new AboutInfo { name = "VMware vCenter Server", fullName = "VMware vCenter Server 6.0.0", version = "6.0.0", build = "1", apiType = "VirtualCenter" };
		/// <summary>The managed objects by id; the root folder is "group-d1".</summary>
		public Dictionary<string, VimObject> Objects = new Dictionary<string, VimObject>();

		public const string RootFolder = "group-d1";

		/// <summary>
		/// The configuration files on the host's datastores, by path ("[ds1] vm/vm.vmx"): the
		/// properties of the VM each stands for, kept while the VM is not registered.
		/// </summary>
		public Dictionary<string, Dictionary<string, object>> Files = new Dictionary<string, Dictionary<string, object>>();

		public VimObject Add(string type, string value, params object[] properties)
		{
			VimObject obj = new VimObject { Type = type, Value = value };
			for (int i = 0; i + 1 < properties.Length; i += 2)
				obj.Properties[(string)properties[i]] = properties[i + 1];
			lock (Objects)
				Objects[value] = obj;
			return obj;
		}

		public VimObject Find(ManagedObjectReference mor)
		{
			VimObject obj;
			lock (Objects)
			{
				if (mor == null || !Objects.TryGetValue(mor.Value, out obj) || obj.Type != mor.type)
					throw new VimFault("ManagedObjectNotFound " + (mor == null ? "" : mor.Value));
			}
			return obj;
		}
	}

	public partial class VimService : IDisposable
	{
		public CookieContainer CookieContainer;
		public int Timeout = 100000;

		private VimHost Endpoint
		{
			get
			{
				VimHost host;
				lock (VimInventory.Hosts)
				{
					if (!VimInventory.Hosts.TryGetValue(new Uri(Url).Host, out host) || host.DownUntil > DateTime.Now)
						throw new WebException("Unable to connect to the remote server " + new Uri(Url).Host);
				}
				return host;
			}
		}

		private static ManagedObjectReference Mor(string type, string value)
		{
			return new ManagedObjectReference { type = type, Value = value };
		}

		public ServiceContent RetrieveServiceContent(ManagedObjectReference serviceInstance)
		{
			VimHost host = Endpoint;
			lock (host.Objects)
			{
				if (!host.Objects.ContainsKey("guestOperationsManager"))
					host.Add("GuestOperationsManager", "guestOperationsManager", "authManager", Mor("GuestAuthManager", "guestAuthManager"),
						"fileManager", Mor("GuestFileManager", "guestFileManager"), "processManager", Mor("GuestProcessManager", "guestProcessManager"));
				host.Add("PerformanceManager", "PerfMgr", "perfCounter", host.Counters);
				if (!host.Objects.ContainsKey("LicenseManager"))
					host.Add("LicenseManager", "LicenseManager", "licenseAssignmentManager", Mor("LicenseAssignmentManager", "LicenseAssignmentManager"));
			}
			return new ServiceContent
			{
				about = host.About,
				rootFolder = Mor("Folder", VimHost.RootFolder),
				propertyCollector = Mor("PropertyCollector", "propertyCollector"),
				sessionManager = Mor("SessionManager", "SessionManager"),
				licenseManager = Mor("LicenseManager", "LicenseManager"),
				fileManager = Mor("FileManager", "FileManager"),
				virtualDiskManager = Mor("VirtualDiskManager", "virtualDiskManager"),
				guestOperationsManager = Mor("GuestOperationsManager", "guestOperationsManager"),
				eventManager = Mor("EventManager", "EventManager"),
				alarmManager = Mor("AlarmManager", "AlarmManager"),
				perfManager = Mor("PerformanceManager", "PerfMgr"),
			};
		}

		public UserSession Login(ManagedObjectReference sessionManager, string userName, string password, string locale)
		{
			Login(userName, password);
			UserSession session = new UserSession { key = Guid.NewGuid().ToString(), userName = userName, loginTime = DateTime.Now, locale = locale ?? "en", messageLocale = locale ?? "en" };
			Host.Add("SessionManager", "SessionManager", "currentSession", session);
			return session;
		}

		public void Logout(ManagedObjectReference sessionManager)
		{
			Logout();
		}

		/// <summary>
		/// Disposing this stub logs the session out. The SDK client is a SoapHttpClientProtocol,
		/// and its Dispose only releases the component without calling Logout on the server.
		/// </summary>
		public void Dispose()
		{
			Logout();
		}

		/// <summary>
		/// The objects each spec reaches from its start object through its traversal specs, with
		/// the properties its property specs name for their type (all of them when "all" is set).
		/// </summary>
		public ObjectContent[] RetrieveProperties(ManagedObjectReference propertyCollector, PropertyFilterSpec[] specSet)
		{
			VimHost host = Host;
			List<ObjectContent> result = new List<ObjectContent>();
			foreach (PropertyFilterSpec spec in specSet)
			{
				List<VimObject> found = new List<VimObject>();
				foreach (ObjectSpec os in spec.objectSet ?? new ObjectSpec[0])
				{
					VimObject start = host.Find(os.obj);
					Dictionary<string, TraversalSpec> named = new Dictionary<string, TraversalSpec>();
					CollectNames(os.selectSet, named);
					if (!os.skip)
						found.Add(start);
					Traverse(host, start, os.selectSet, named, found, new HashSet<string>());
				}
				foreach (VimObject obj in found.Distinct())
				{
					PropertySpec ps = (spec.propSet ?? new PropertySpec[0]).FirstOrDefault(p => p.type == obj.Type);
					if (ps == null)
						continue;
					List<DynamicProperty> props = new List<DynamicProperty>();
					lock (host.Objects)
					{
						IEnumerable<string> names = ps.all ? obj.Properties.Keys.ToArray() : (ps.pathSet ?? new string[0]);
						foreach (string name in names)
						{
							object val;
							if (obj.Properties.TryGetValue(name, out val))
								props.Add(new DynamicProperty { name = name, val = Answer(val) });
						}
					}
					result.Add(new ObjectContent { obj = obj.Ref, propSet = props.ToArray() });
				}
			}
			return result.ToArray();
		}

		private static void CollectNames(SelectionSpec[] set, Dictionary<string, TraversalSpec> named)
		{
			foreach (TraversalSpec ts in (set ?? new SelectionSpec[0]).OfType<TraversalSpec>())
			{
				if (ts.name != null && !named.ContainsKey(ts.name))
				{
					named[ts.name] = ts;
					CollectNames(ts.selectSet, named);
				}
			}
		}

		private static void Traverse(VimHost host, VimObject from, SelectionSpec[] set, Dictionary<string, TraversalSpec> named, List<VimObject> found, HashSet<string> seen)
		{
			foreach (SelectionSpec sel in set ?? new SelectionSpec[0])
			{
				TraversalSpec ts = sel as TraversalSpec;
				if (ts == null && (sel.name == null || !named.TryGetValue(sel.name, out ts)))
					continue;
				if (ts.type != from.Type || !seen.Add(from.Value + "/" + ts.GetHashCode()))
					continue;
				object val;
				if (!from.Properties.TryGetValue(ts.path, out val))
					continue;
				ManagedObjectReference[] refs = val as ManagedObjectReference[] ?? (val is ManagedObjectReference ? new[] { (ManagedObjectReference)val } : new ManagedObjectReference[0]);
				foreach (ManagedObjectReference mor in refs)
				{
					VimObject next;
					lock (host.Objects)
					{
						if (!host.Objects.TryGetValue(mor.Value, out next))
							continue;
					}
					if (!ts.skip)
						found.Add(next);
					Traverse(host, next, ts.selectSet, named, found, seen);
				}
			}
		}
	}
}
