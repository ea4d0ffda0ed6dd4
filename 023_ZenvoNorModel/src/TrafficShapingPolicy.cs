/*
 * Describes one bandwidth control policy applied to a target given by TargetId, with average
 * bandwidth, peak bandwidth and burst size held as longs. Setters other than the identifier pair
 * store the value and then pass it to AddDiff unless IgnoreDiffFlag is true. DeviceVlanId is an
 * obsolete alias that reads and writes through TargetId. BandControl is an auto-property outside
 * that tracking.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// 帯域制御ポリシークラス
	/// </summary>
	[DataContract]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	[SuppressMessage( "Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces" )]
	public class TrafficShapingPolicy : ModelBase
	{
		#region 変数

		/// <summary>
		/// Backs ElementId and Identifier; neither reports changes to AddDiff.
		/// </summary>
		private Guid m_Identifier;
		private Guid m_TargetId;
		private TrafficShapingType m_Type;
		private long m_AverageBandwidth;
		private long m_PeakBandwidth;
		private long m_BurstSize;

		#endregion

		#region プロパティ

		/// <summary>
		/// 要素ID
		/// </summary>
		[DataMember]
		public override Guid ElementId
		{
			get { return this.Identifier; }
			set { this.Identifier = value; }
		}

		/// <summary>
		/// Identifier
		/// </summary>
		[DataMember]
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames" )]
		public Guid Identifier
		{
			get { return this.m_Identifier; }
			set
			{
				this.m_Identifier = value;
			}
		}

		/// <summary>
		/// ターゲットID(NIC i.p. VLAN, その他)
		/// </summary>
		[DataMember]
		public Guid TargetId
		{
			get { return this.m_TargetId; }
			set
			{
				this.m_TargetId = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "TargetId", "System.Guid", this.m_TargetId );
			}
		}

		/// <summary>
		/// 種別
		/// </summary>
		[DataMember]
		public TrafficShapingType Type
		{
			get { return this.m_Type; }
			set
			{
				this.m_Type = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Type", "TrafficShapingType", this.m_Type );
			}
		}

		/// <summary>
		/// 平均帯域
		/// </summary>
		[DataMember]
		public long AverageBandwidth
		{
			get { return this.m_AverageBandwidth; }
			set
			{
				this.m_AverageBandwidth = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "AverageBandwidth", "System.Int64", this.m_AverageBandwidth );
			}
		}

		/// <summary>
		/// ピーク帯域
		/// </summary>
		[DataMember]
		public long PeakBandwidth
		{
			get { return this.m_PeakBandwidth; }
			set
			{
				this.m_PeakBandwidth = value;
				// PeakBandwidth is not checked against AverageBandwidth, so a peak below the
				// average is stored as given.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "PeakBandwidth", "System.Int64", this.m_PeakBandwidth );
			}
		}

		/// <summary>
		/// バーストサイズ
		/// </summary>
		[DataMember]
		public long BurstSize
		{
			get { return this.m_BurstSize; }
			set
			{
				this.m_BurstSize = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "BurstSize", "System.Int64", this.m_BurstSize );
			}
		}

		/// <summary>
		/// デバイスVLANID
		/// </summary>
		[DataMember]
		[Obsolete("このメンバはSSC3.4で廃止します。TargetIdを使用してください")]
		public Guid DeviceVlanId
		{
			// Both accessors go through TargetId, so a write here reaches AddDiff under the name
			// "TargetId". Both properties are DataMembers, so they carry the same value when
			// serialized.
			get { return TargetId; }
			set { this.TargetId = value; }
		}

		/// <summary>
		/// 帯域制御方式
		/// </summary>
		[DataMember]
		public BandControlType BandControl { get; set; }
		#endregion
	}

	/// <summary>
	/// 帯域制御ポリシー一覧クラス
	/// </summary>
	[CollectionDataContract]
	public class TrafficShapingPolicyCollection : ModelCollection<TrafficShapingPolicy>
	{
	}
}
