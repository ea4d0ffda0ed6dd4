/*
 * Describes one storage pool on a disk array: identity, RAID and disk type, capacity and usage
 * figures, an IOPS guide value, and limit and reservation settings. Most setters store the value
 * and then pass it to AddDiff unless IgnoreDiffFlag is true. The identifier pair and the trailing
 * DiskArrayName, DiskVolumeCount, AllDiskVolumeCount and Tag are plain assignments whose changes
 * never reach AddDiff. All of them are still DataMember properties, so they travel with the object
 * when serialized. No setter checks ranges or relations between values.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// ストレージプールクラス
	/// </summary>
	[DataContract]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	[SuppressMessage( "Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces" )]
	public class StoragePool : ModelBase
	{
		#region 変数

		/// <summary>
		/// Backs ElementId and Identifier; unlike DiskArrayId below, its setter does not call
		/// AddDiff.
		/// </summary>
		private Guid m_Identifier;
		private Guid m_DiskArrayId;
		/// <summary>
		/// PoolId is a string separate from the Guid Identifier, so a pool carries two distinct
		/// ids.
		/// </summary>
		private string m_PoolId;
		private string m_Name;
		private string m_RaidType;
		private string m_DiskStandardType;
		private StoragePoolType m_Type;
		/// <summary>
		/// PhysicalSize, Size, Usage and ConsumedSize are independent longs; nothing here keeps,
		/// for example, Usage at or below Size.
		/// </summary>
		private long m_PhysicalSize;
		private long m_Size;
		private long m_Usage;
		private long m_ConsumedSize;
		private bool m_ExclusionStatus;
		private long m_IOPSGuide;

		/// <summary>
		/// These initializers equal the CLR defaults, so an instance built by
		/// DataContractSerializer, which skips field initializers, starts with the same values as
		/// one built with new.
		/// </summary>
		private bool m_LimitEnable						= false;
		private bool m_ReservationEnable				= false;

		private long m_TotalLimit						= 0;
		private long m_TotalReservation					= 0;
		private int m_ReservationControlThreshold		= 0;
		private long m_LimitDefault						= 0;
		private long m_ReservationDefault				= 0;

		/// <summary>
		/// The fields from here down back properties whose setters skip AddDiff entirely.
		/// </summary>
		private string m_DiskArrayName					= null;
		/// <summary>
		/// 当該Poolに属するDiskVolumeの数
		/// </summary>
		private int m_DiskVolumeCount					= 0;
		/// <summary>
		/// 当該Poolおよびそれらに属するDiskVolumeの数
		/// </summary>
		private int m_AllDiskVolumeCount				= 0;

		private string m_Tag = null;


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
			get
			{
				return this.m_Identifier;
			}
			set
			{
				this.m_Identifier = value;
			}
		}

		/// <summary>
		/// ストレージ装置ID
		/// </summary>
		[DataMember]
		public Guid DiskArrayId
		{
			get
			{
				return this.m_DiskArrayId;
			}
			set
			{
				this.m_DiskArrayId = value;

				// The guard only skips the AddDiff call; the field is already updated even when
				// IgnoreDiffFlag is true.
				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "DiskArrayId", "System.Guid", this.m_DiskArrayId );
			}
		}

		/// <summary>
		/// プールID
		/// </summary>
		[DataMember]
		public string PoolId
		{
			get
			{
				return this.m_PoolId;
			}
			set
			{
				this.m_PoolId = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "PoolId", "System.String", this.m_PoolId );
			}
		}

		/// <summary>
		/// プール名
		/// </summary>
		[DataMember]
		public string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "Name", "System.String", this.m_Name );
			}
		}

		/// <summary>
		/// RAID種別
		/// </summary>
		[DataMember]
		public string RaidType
		{
			get
			{
				return this.m_RaidType;
			}
			set
			{
				this.m_RaidType = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "RaidType", "System.String", this.m_RaidType );
			}
		}

		/// <summary>
		/// ディスク規格種別
		/// </summary>
		[DataMember]
		public string DiskStandardType
		{
			get
			{
				return this.m_DiskStandardType;
			}
			set
			{
				this.m_DiskStandardType = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "DiskStandardType", "System.String", this.m_DiskStandardType );
			}
		}

		/// <summary>
		/// プール種別
		/// </summary>
		[DataMember]
		public StoragePoolType Type
		{
			get
			{
				return this.m_Type;
			}
			set
			{
				this.m_Type = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "Type", "StoragePoolType", this.m_Type );
			}
		}

		/// <summary>
		/// ディスク容量
		/// </summary>
		[DataMember]
		public long PhysicalSize
		{
			get
			{
				return this.m_PhysicalSize;
			}
			set
			{
				this.m_PhysicalSize = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "PhysicalSize", "System.Int64", this.m_PhysicalSize );
			}
		}

		/// <summary>
		/// プール容量
		/// </summary>
		[DataMember]
		public long Size
		{
			get
			{
				return this.m_Size;
			}
			set
			{
				this.m_Size = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "Size", "System.Int64", this.m_Size );
			}
		}

		/// <summary>
		/// 使用量
		/// </summary>
		[DataMember]
		public long Usage
		{
			get
			{
				return this.m_Usage;
			}
			set
			{
				this.m_Usage = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "Usage", "System.Int64", this.m_Usage );
			}
		}

		/// <summary>
		/// 割り当て済ボリューム容量
		/// </summary>
		[DataMember]
		public long ConsumedSize
		{
			get
			{
				return this.m_ConsumedSize;
			}
			set
			{
				this.m_ConsumedSize = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "ConsumedSize", "System.Int64", this.m_ConsumedSize );
			}
		}

		/// <summary>
		/// サービス割り当て排除状態
		/// </summary>
		[DataMember]
		public bool ExclusionStatus
		{
			get
			{
				return this.m_ExclusionStatus;
			}
			set
			{
				this.m_ExclusionStatus = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "ExclusionStatus", "System.Boolean", this.m_ExclusionStatus );
			}
		}

		/// <summary>
		/// ガイド用IOPS値
		/// </summary>
		[DataMember]
		public long IOPSGuide
		{
			get
			{
				return this.m_IOPSGuide;
			}
			set
			{
				this.m_IOPSGuide = value;

				if ( this.IgnoreDiffFlag == false )
					this.AddDiff( "IOPSGuide", "System.Int64", this.m_IOPSGuide );
			}
		}


		/// <summary>
		/// LimitEnable and ReservationEnable are independent of the totals and defaults below;
		/// setting a limit value does not switch either flag on.
		/// </summary>
		[DataMember]
		public bool LimitEnable
		{
			get { return m_LimitEnable; }
			set
			{
				m_LimitEnable = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "LimitEnable", "System.Boolean", this.m_LimitEnable );
			}
		}

		[DataMember]
		public bool ReservationEnable
		{
			get { return m_ReservationEnable; }
			set
			{
				m_ReservationEnable = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ReservationEnable", "System.Boolean", this.m_ReservationEnable );
			}
		}

		/// <summary>
		/// TotalLimit and TotalReservation accept any long, including negatives, and are not
		/// compared with Size or with each other.
		/// </summary>
		[DataMember]
		public long TotalLimit
		{
			get { return m_TotalLimit; }
			set
			{
				m_TotalLimit = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "TotalLimit", "System.Int64", this.m_TotalLimit );
			}
		}

		[DataMember]
		public long TotalReservation
		{
			get { return m_TotalReservation; }
			set
			{
				m_TotalReservation = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "TotalReservation", "System.Int64", this.m_TotalReservation );
			}
		}

		/// <summary>
		/// The only int among the limit and reservation figures; the others are longs. Any int
		/// value is accepted.
		/// </summary>
		[DataMember]
		public int ReservationControlThreshold
		{
			get { return m_ReservationControlThreshold; }
			set
			{
				m_ReservationControlThreshold = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ReservationControlThreshold", "System.Int32", this.m_ReservationControlThreshold );
			}
		}

		[DataMember]
		public long LimitDefault
		{
			get { return m_LimitDefault; }
			set
			{
				m_LimitDefault = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "LimitDefault", "System.Int64", this.m_LimitDefault );
			}
		}

		[DataMember]
		public long ReservationDefault
		{
			get { return m_ReservationDefault; }
			set
			{
				m_ReservationDefault = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ReservationDefault", "System.Int64", this.m_ReservationDefault );
			}
		}


		/// <summary>
		/// No AddDiff call here, so assigning DiskArrayName never produces a diff entry, whatever
		/// IgnoreDiffFlag holds.
		/// </summary>
		[DataMember]
		public string DiskArrayName
		{
			get { return m_DiskArrayName; }
			set { m_DiskArrayName = value; }
		}

		/// <summary>
		/// The count is stored as given; nothing here recomputes it from the pool's volumes, so it
		/// reflects only what the caller last assigned.
		/// </summary>
		[DataMember]
		public int DiskVolumeCount
		{
			get { return m_DiskVolumeCount; }
			set { m_DiskVolumeCount = value; }
		}

		[DataMember]
		public int AllDiskVolumeCount
		{
			get { return m_AllDiskVolumeCount; }
			set { m_AllDiskVolumeCount = value; }
		}

		/// <summary>
		/// A free string kept outside AddDiff tracking, like the three members above.
		/// </summary>
		[DataMember]
		public string Tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}


		#endregion
	}

    /// <summary>
    /// ストレージプールコレクションクラス
    /// </summary>
    [CollectionDataContract]
    [SuppressMessage( "Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix" )]
    public class StoragePoolCollection : ModelCollection<StoragePool> { }
}
