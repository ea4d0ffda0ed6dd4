/*
 * Lists deploy histories for a software designator built from the software and manager names,
 * narrowed to one host when a host is given. InvokeImpl logs the inputs and wraps the result of
 * EnumerateDeployHistory in a DeployHistoryList.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Api.DeployHistories
{
	[SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
	class EnumerateDeployHistoryByHost : WebOperationBase<DeployHistoryList>
	{
		public string Host { get; set; }
		public string Software { get; set; }
		public string DeploymentManager { get; set; }

		public EnumerateDeployHistoryByHost(string host, string software, string dpm)
		{
			Host = host;
			Software = software;
			DeploymentManager = dpm;
		}

		internal override DeployHistoryList InvokeImpl()
		{
			Logger.Info("Host: {0}", Host);
			Logger.Info("Software: {0}", Software);
			Logger.Info("DeploymentManager: {0}", DeploymentManager);
			return new DeployHistoryList() { DeployHistories = EnumerateDeployHistory() };
		}

		internal Models.Responses.Softwares.v20140410.DeployHistories EnumerateDeployHistory()
		{
			ISoftwareLogic softwareLogic = LogicFactory.Get<ISoftwareLogic>();
			// The designator always uses ScenarioType.None and ManagerType.DpmWinLinux; only the
			// software and manager names come from the request.
			var swd = new SoftwareDesignator(Software, DeploymentManager, ScenarioType.None, ManagerType.DpmWinLinux);

			// An empty host means no host filter, so the histories matching the designator alone
			// are returned.
			if (Host.IsEmpty())
			{
				Logger.Info("Enumerate all deploy histories");
				return softwareLogic.EnumerateDeployHistory(swd);
			}

			IHostLogic hostLogic = LogicFactory.Get<IHostLogic>();
			// The host designator is resolved to its detail first, because the by-host query takes
			// the machine rather than the designator string.
			HostModels host = hostLogic.GetHostDetailByHostDesignator(Host);
			Logger.Info("Enumerate host's deploy histories: host = {0}", host);
			return softwareLogic.EnumerateDeployHistoryByHost(host.Machine, swd);
		}
	}
}
