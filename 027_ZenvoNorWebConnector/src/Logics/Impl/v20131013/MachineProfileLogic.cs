/*
 * Extends the v20110902 machine-profile logic so profiles and disk profiles use the v20131013
 * types and disk profiles carry datastore paths. The factory overrides supply the new types.
 * ConvertDiskProfile lets the base fill a disk, then adds raw or normal details, and
 * SetDiskProfiles stores the converted list. VMServerVirtualViewPath must be set before
 * conversion, since normal disks build their datastore path from it.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.ModelExtensions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// マシンプロファイル情報に対し、取得・設定を行うクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実装時は本クラスをベースクラスとして実装を行ってください。
	/// </remarks>
	public partial class MachineProfileLogic : ZenvoNor.WebConnector.Logics.Impl.v20110902.MachineProfileLogic
	{
		/// <summary>
		/// ビューパスの要素であるVMサーバビュー名を取得・設定します。
		/// </summary>
		public string VMServerVirtualViewPath { get; set; }

		protected override void SetDiskProfiles(MachineProfileBase r, IEnumerable<Models.Base.DiskProfile> disks)
		{
			((Models.Base.v20131013.MachineProfile)r).Disks = ConvertDiskProfiles2(disks);
		}

		protected Models.Base.v20131013.DiskProfiles ConvertDiskProfiles2(IEnumerable<Models.Base.DiskProfile> disks)
		{
			// An input that IsEmpty reports as empty gives null, not an empty collection. The cast
			// expects every element to have been made by the CreateDiskProfile override below.
			return disks.IsEmpty() ? null : disks.Cast<Models.Base.v20131013.DiskProfile>().ToCollection<Models.Base.v20131013.DiskProfiles, Models.Base.v20131013.DiskProfile>();
		}

		/// <summary>
		/// StorageProfileをDiskProfileに変換します。
		/// </summary>
		/// <param name="diskProfile">StorageProfile。</param>
		/// <param name="tags">タグ名のコレクション。</param>
		/// <returns>DiskProfile。</returns>
		protected override Models.Base.DiskProfile ConvertDiskProfile(ZenvoNor.Model.StorageProfile diskProfile, Models.Base.StringCollection tags)
		{
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();
			var r = base.ConvertDiskProfile(diskProfile, tags);
			var rr = (Models.Base.v20131013.DiskProfile)r;

			if (diskProfile.DiskType.IsRaw())
			{
				SetRawDiskProfile(rr, diskProfile);
			}
			else
			{
				SetNormalDiskProfile(rr, diskProfile);
			}

			return r;
		}

		/// <summary>
		/// Rawディスク以外の場合に、DiskProfileにStorageProfileを設定します。
		/// </summary>
		/// <param name="r">結果格納用のDiskProfile。</param>
		/// <param name="diskProfile">データソースとなるStorageProfile。</param>
		protected virtual void SetNormalDiskProfile(Models.Base.v20131013.DiskProfile r, StorageProfile diskProfile)
		{
			var datastoreLogic = LogicFactory.Get<IDatastoreLogic>();

			r.Name = diskProfile.Name;
			// The disk's Location is combined with the view path into a full datastore path. If
			// VMServerVirtualViewPath was never set, null is passed as the view path.
			r.Datastore = datastoreLogic.GetDatastoreFullPath(this.VMServerVirtualViewPath, diskProfile.Location);
		}

		protected override MachineProfileBase CreateMachineProfile()
		{
			return new Models.Base.v20131013.MachineProfile();
		}

		protected override Models.Base.DiskProfile CreateDiskProfile()
		{
			return new Models.Base.v20131013.DiskProfile();
		}
	}
}
