/*
 * Splits the query into a parent path, the host system, and a base name, the datastore. The VM
 * server and its designator come from the host system. The datastore is looked up on that server's
 * machine, and its virtual machines are converted into results.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	internal partial class HostSearchLogic_Datastore
	{
		/// <summary>
		/// Lists the virtual machines on the datastore that the query names after its host system
		/// ("hostSystem/datastore").
		/// </summary>
		public override HostSearchResults Search(string query)
		{
			var hostLogic = LogicFactory.Get<IHostLogic>();
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();

			var vms = hostLogic.GetVMServerByHostDesignator(PathUtils.GetParentPath(query));
			var vmsDesignator = hostLogic.GetHostDesignator(vms);
			var datastore = datastoreLogic.GetDatastore(vms.Machine, PathUtils.GetBaseName(query));
			var vmList = datastoreLogic.EnumerateVMDetail(datastore);

			// The conversion reads the configuration database, so it runs inside a transaction
			// that is disposed once the results are built.
			using (var session = Cmdb.Default.GetTransaction()) {
				return Convert(session, vms, vmsDesignator, vmList);
			}
		}
	}
}
