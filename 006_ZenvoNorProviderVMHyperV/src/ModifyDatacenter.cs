using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	/// <summary>
	/// Stores a datacenter's new name and description; the name stays unique under its manager.
	/// </summary>
	public class ModifyDatacenter : HyperVManagerOperation, IModifyDatacenter
	{
		private PublicModel::PhysicalGroup datacenter;
		public PublicModel::PhysicalGroup Datacenter
		{
			get { return datacenter; }
		}

		public ModifyDatacenter(PublicModel::Manager manager, PublicModel::PhysicalGroup datacenter)
			: base(manager)
		{
			this.datacenter = datacenter;
		}

		protected override void WorkerImpl()
		{
			lock (HyperVMutex.Cmdb)
			{
				CheckNotAlreadyExists(datacenter);
				CmdbUtility.UpdatePhysicalGroup(datacenter);
			}
		}
	}
}
