/*
 * Turns a VLAN record into port-group detail responses of two shapes. Both public methods create
 * their instance through a virtual factory and fill the name, switch and VLAN ID through the
 * shared SetBasicProperties. The second shape also gets the logical network name and the owning
 * group path when the VLAN belongs to a network. The transaction session is passed through, so the
 * group lookup runs in the caller's session.
 */
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.UniversalConnector;
using ZenvoNor.WebConnector.Models.Base.v20121020;

namespace ZenvoNor.WebConnector.Logics.Impl.v20121020
{
	/// <summary>
	/// ポートグループに関する情報を操作するクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実装時は本クラスをベースクラスとして実装を行ってください。
	/// </remarks>
	internal class PortGroupDetailLogic : Logics.LogicBase
	{
		/// <summary>
		/// 指定したDBデータよりPortGroupDetailを作成します。
		/// </summary>
		/// <param name="session">DBデータの取得をコマンダブルから実施するのに必要なセッション。</param>
		/// <param name="vlan">PortGroupDetailのデータソースとなるデータ。</param>
		/// <returns>PortGroupDetail。</returns>
		public virtual PortGroupDetail CreatePortGroupDetailFromCmdbModel(Transaction session, VlanDetail vlan)
		{
			var r = CreatePortGroupDetail();
			SetBasicProperties(session, r, vlan);

			return r;
		}

		/// <summary>
		/// 指定したDBデータよりPortGroupDetail2を作成します。
		/// </summary>
		/// <param name="session">DBデータの取得をコマンダブルから実施するのに必要なセッション。</param>
		/// <param name="vlan">PortGroupDetailのデータソースとなるデータ。</param>
		/// <returns>PortGroupDetail2。</returns>
		public virtual PortGroupDetail2 CreatePortGroupDetail2FromCmdbModel(Transaction session, VlanDetail vlan)
		{
			var r = CreatePortGroupDetail2();
			// Accepted because PortGroupDetail2 is a PortGroupDetail, so both shapes get their
			// basic fields in the same way.
			SetBasicProperties(session, r, vlan);

			// Without a network, LogicalNetwork and Group keep their default values.
			if (vlan.Network != null)
			{
				var logic = LogicFactory.Get<IGroupLogic>();
				r.LogicalNetwork = vlan.Network.Name;
				r.Group = logic.GetGroupFullPathByTenantId(session, vlan.Network.TenantId);
			}

			return r;
		}

		internal virtual void SetBasicProperties(Transaction session, PortGroupDetail r, VlanDetail vlan)
		{
			var networkLogic = LogicFactory.Get<INetworkLogic>();

			r.Name = vlan.DeviceVlan.Name;
			r.Switch = vlan.SwitchName;
			// The VLAN ID is derived by the network logic from the device VLAN, not read directly
			// off the record.
			r.VLANID = networkLogic.GetVlanId(vlan.DeviceVlan);
		}

		/// <summary>
		/// 実モデル向けのPortGroupDetailインスタンスを生成して返します。
		/// </summary>
		/// <returns>実モデル向けのPortGroupDetailインスタンス。</returns>
		internal virtual PortGroupDetail CreatePortGroupDetail()
		{
			return new PortGroupDetail();
		}

		/// <summary>
		/// 実モデル向けのPortGroupDetail2インスタンスを生成して返します。
		/// </summary>
		/// <returns>実モデル向けのPortGroupDetailインスタンス。</returns>
		internal virtual PortGroupDetail2 CreatePortGroupDetail2()
		{
			return new PortGroupDetail2();
		}
	}
}
