using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	public partial class MachineProfileLogic
	{
		/// <summary>
		/// Rawディスクの場合に、DiskProfileにStorageProfileを設定します: the LUN's unique id and name,
		/// and the disk array and storage pool of the disk volume of that unique id, when one is known.
		/// </summary>
		/// <param name="r">結果格納用のDiskProfile。</param>
		/// <param name="diskProfile">データソースとなるStorageProfile。</param>
		protected virtual void SetRawDiskProfile(Models.Base.v20131013.DiskProfile r, StorageProfile diskProfile)
		{
			r.Name = diskProfile.Name;
			r.UniqueId = diskProfile.UniqueId;
			if (diskProfile.UniqueId.IsBlank())
			{
				return;
			}
			using (Transaction session = Cmdb.Default.GetTransaction())
			{
				var volume = session.GetDao<ConfigurationManagement.Dao.DiskVolume>().Enumerate().FirstOrDefault(e => e.UniqueId == diskProfile.UniqueId);
				if (volume == null)
				{
					return;
				}
				var array = session.GetDao<ConfigurationManagement.Dao.DiskArray>().Read(volume.DiskArrayId);
				var pool = session.GetDao<ConfigurationManagement.Dao.StoragePool>().ReadByDiskVolumeId(volume.Identifier);
				r.DiskArray = array == null ? null : array.Name;
				r.StoragePool = pool == null ? null : pool.Name;
			}
		}
	}
}
