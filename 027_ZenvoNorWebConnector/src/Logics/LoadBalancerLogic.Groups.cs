using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;
using StringCollection = ZenvoNor.WebConnector.Models.Base.StringCollection;
using LoadBalancerGroup = ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup;
using ModelLoadBalancerGroup = ZenvoNor.Model.LoadBalancerGroup;
using UpdateOrCreateLoadBalancerGroup = ZenvoNor.WebConnector.Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup;

namespace ZenvoNor.WebConnector.Logics
{
	/// <summary>
	/// The load balancers (the management server's network devices of type LoadBalancer), their
	/// groups, and the server groups that use them; a group's path is "loadBalancer/group". The request's
	/// real server, which the group's model has no member for, is kept among its extended parameters.
	/// </summary>
	public partial class LoadBalancerLogic
	{
		private const string RealServerKey = "RealServer";

		public StringCollection EnumerateLoadBalancerGroupPaths(ServerGroup group)
		{
			return new StringCollection(Client.EnumerateLoadBalancerGroupByServerGroupId(group.Identifier).AsSafeEnumerable()
				.Select(e => string.Format("{0}/{1}", GetLoadBalancerOf(e).Name, e.Name)));
		}

		public StringCollection EnumerateLoadBalancerGroupNames(ServerGroup group)
		{
			return new StringCollection(Client.EnumerateLoadBalancerGroupByServerGroupId(group.Identifier).AsSafeEnumerable().Select(e => e.Name));
		}

		public LoadBalancers EnumerateLoadBalancer()
		{
			var ret = new LoadBalancers();
			ret.AddRange(EnumerateLoadBalancerDevices().Select(e => new LoadBalancer
			{
				Name = e.Name,
				Type = GetLoadBalancerType(e).ToString(),
				IPAddress = e.IpAddress.SafeToString(),
				ProductName = e.ModelName,
			}));
			return ret;
		}

		public LoadBalancerGroups EnumerateLoadBalancerGroup(string loadBalancer)
		{
			var device = FindLoadBalancer(loadBalancer);
			var ret = new LoadBalancerGroups();
			ret.AddRange(Client.EnumerateLoadBalancerGroupByLoadBalancerId(device.Identifier).AsSafeEnumerable()
				.Select(e => ToLoadBalancerGroup(device, e)));
			return ret;
		}

		public LoadBalancerGroup GetLoadBalancerGroup(string loadBalancer, string loadBalancerGroup)
		{
			var models = FindLoadBalancerGroup(loadBalancer, loadBalancerGroup);
			if (models.LoadBalancerGroup == null)
			{
				throw new HttpLoadBalancerGroupNotFoundException(loadBalancer, loadBalancerGroup);
			}
			return ToLoadBalancerGroup(models.LoadBalancer, models.LoadBalancerGroup);
		}

		/// <summary>
		/// The load balancer and its group of the name; the group is null when the load balancer has
		/// none of that name, and an unknown load balancer is not found.
		/// </summary>
		public LoadBalancerGroupModels FindLoadBalancerGroup(string loadBalancer, string loadBalancerGroup)
		{
			var device = FindLoadBalancer(loadBalancer);
			return new LoadBalancerGroupModels
			{
				LoadBalancer = device,
				LoadBalancerGroup = FindGroup(device, loadBalancerGroup),
			};
		}

		/// <summary>
		/// Renames the group to the request's name; another group of that name on the load balancer
		/// is a conflict.
		/// </summary>
		public void UpdateLoadBalancerGroup(LoadBalancerGroupModels lbmodels, UpdateOrCreateLoadBalancerGroup req)
		{
			var group = lbmodels.LoadBalancerGroup;
			if (req.Name.IsNotBlank() && req.Name != group.Name)
			{
				if (FindGroup(lbmodels.LoadBalancer, req.Name) != null)
				{
					throw new HttpLoadBalancerGroupConflictException(lbmodels.LoadBalancer.Name, req.Name);
				}
				group.Name = req.Name;
			}
			SetVirtualServer(lbmodels.LoadBalancer, group, req.VirtualServer);
			if (req.RealServer != null) group.ExtendedParameters[RealServerKey] = Utils.SerializeUtils.ToJson(req.RealServer);
			Client.UpdateLoadBalancerGroup(group, lbmodels.LoadBalancer.Identifier);
		}

		public void CreateLoadBalancerGroup(LoadBalancerGroupModels lbmodels, string loadBalancerGroup, UpdateOrCreateLoadBalancerGroup req)
		{
			var group = new ModelLoadBalancerGroup { Name = loadBalancerGroup, SessionType = SessionType.NoSetting };
			SetVirtualServer(lbmodels.LoadBalancer, group, req.VirtualServer);
			if (req.RealServer != null) group.ExtendedParameters[RealServerKey] = Utils.SerializeUtils.ToJson(req.RealServer);
			Client.CreateLoadBalancerGroup(group, lbmodels.LoadBalancer.Identifier);
		}

		/// <summary>
		/// Deletes the group; one that a server group uses stays, and an unknown one is not found.
		/// </summary>
		public void DeleteLoadBalancerGroup(string loadBalancer, string loadBalancerGroup)
		{
			var models = FindLoadBalancerGroup(loadBalancer, loadBalancerGroup);
			if (models.LoadBalancerGroup == null)
			{
				throw new HttpLoadBalancerGroupNotFoundException(loadBalancer, loadBalancerGroup);
			}
			var user = EnumerateUsingGroups(models.LoadBalancerGroup).FirstOrDefault();
			if (user != null)
			{
				throw new HttpLoadBalancerGroupInUseException(loadBalancer, loadBalancerGroup, user);
			}
			Client.DeleteLoadBalancerGroup(new[] { models.LoadBalancerGroup.Identifier }, models.LoadBalancer.Identifier);
		}

		/// <summary>
		/// The virtual server's address, port, protocol, session type (one the load balancer's kind
		/// supports) and cookie, each where the request gives it.
		/// </summary>
		private void SetVirtualServer(NetworkDevice device, ModelLoadBalancerGroup group, Models.Base.v20120304.VirtualServer vs)
		{
			if (vs == null)
			{
				return;
			}
			if (vs.IPAddress.IsNotBlank()) group.VirtualIpAddress = vs.IPAddress.ToIPAddress("VirtualServer.IPAddress");
			if (vs.Port.IsNotBlank())
			{
				int port;
				if (!int.TryParse(vs.Port, out port) || port < 0 || port > 65535)
				{
					throw new HttpInvalidArgumentException(string.Format("Invalid VirtualServer.Port: {0}", vs.Port));
				}
				group.VirtualPort = port;
			}
			if (vs.Protocol.IsNotBlank()) group.VirtualProtocol = vs.Protocol.ToEnum<ProtocolType>("VirtualServer.Protocol");
			if (vs.SessionType.IsNotBlank())
			{
				var sessionType = vs.SessionType.ToEnum<SessionType>("VirtualServer.SessionType");
				var type = GetLoadBalancerType(device);
				EnsureSessionTypeSupprted(type, sessionType, type == WebLoadBalancerType.LinuxVirtualServer ? SessionType_LinuxVirtualServer
					: type == WebLoadBalancerType.InterSecVMLB ? SessionType_InterSecVMLB : SessionType_LoadBalancer);
				group.SessionType = sessionType;
			}
			if (vs.Cookie != null) group.Cookie = vs.Cookie;
		}

		private IEnumerable<NetworkDevice> EnumerateLoadBalancerDevices()
		{
			return Client.EnumerateNetworkDevice().AsSafeEnumerable().Where(e => e.Type == NetworkDeviceType.LoadBalancer);
		}

		private NetworkDevice FindLoadBalancer(string loadBalancer)
		{
			var device = EnumerateLoadBalancerDevices().FirstOrDefault(e => string.Equals(e.Name, loadBalancer, StringComparison.OrdinalIgnoreCase));
			if (device == null)
			{
				throw new HttpLoadBalancerNotFoundException(loadBalancer);
			}
			return device;
		}

		private ModelLoadBalancerGroup FindGroup(NetworkDevice device, string name)
		{
			return Client.EnumerateLoadBalancerGroupByLoadBalancerId(device.Identifier).AsSafeEnumerable()
				.FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		private NetworkDevice GetLoadBalancerOf(ModelLoadBalancerGroup group)
		{
			return Client.EnumerateNetworkDeviceByLoadBalancerGroupId(group.Identifier).AsSafeEnumerable().FirstOrDefault() ?? new NetworkDevice();
		}

		/// <summary>
		/// The kind named by the device's model, else a plain load balancer.
		/// </summary>
		private static WebLoadBalancerType GetLoadBalancerType(NetworkDevice device)
		{
			WebLoadBalancerType type;
			var model = (device.ModelName ?? "").Replace(" ", "");
			return Enum.TryParse(model, true, out type) && Enum.IsDefined(typeof(WebLoadBalancerType), type) ? type : WebLoadBalancerType.LoadBalancer;
		}

		/// <summary>
		/// The paths of the general groups that use the load balancer group (read from the
		/// configuration database).
		/// </summary>
		private IEnumerable<string> EnumerateUsingGroups(ModelLoadBalancerGroup lbgroup)
		{
			var groupLogic = LogicFactory.Get<IGroupLogic>();
			using (var session = Cmdb.Default.GetTransaction())
			{
				return session.GetDao<ConfigurationManagement.Dao.LoadBalancerGroup>().EnumerateServerGroup(lbgroup.Identifier)
					.Select(g => groupLogic.GetGroupFullPath(session, g.Identifier)).ToList();
			}
		}

		private LoadBalancerGroup ToLoadBalancerGroup(NetworkDevice device, ModelLoadBalancerGroup group)
		{
			string realServer;
			return new LoadBalancerGroup
			{
				Name = group.Name,
				LoadBalancer = device.Name,
				Groups = new StringCollection(EnumerateUsingGroups(group)),
				VirtualServer = new Models.Base.v20120304.VirtualServer
				{
					IPAddress = group.VirtualIpAddress.SafeToString(),
					Port = group.VirtualPort.ToString(CultureInfo.InvariantCulture),
					Protocol = group.VirtualProtocol.ToString(),
					SessionType = group.SessionType.ToString(),
					Cookie = group.Cookie,
				},
				RealServer = group.ExtendedParameters.TryGetValue(RealServerKey, out realServer)
					? Utils.SerializeUtils.FromJson<Models.Base.v20120304.RealServer>(realServer) : null,
			};
		}
	}
}
