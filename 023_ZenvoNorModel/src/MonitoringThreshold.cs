/*
 * Describes one threshold rule belonging to a monitoring setting. It records which node type it
 * targets, how samples are judged, the limit value, the event ids used on crossing and on
 * recovery, and how long a breach must last. Each property except the identifier pair stores its
 * value and then hands its name, a type-name string and the value to AddDiff unless IgnoreDiffFlag
 * is true. No property checks its input, so any combination of values can be held.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// 監視閾値クラス
	/// </summary>
	[DataContract]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	[SuppressMessage( "Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces" )]
	public class MonitoringThreshold : ModelBase
	{
		#region 変数

		/// <summary>
		/// Read and written by both ElementId and Identifier; no AddDiff call happens for it.
		/// </summary>
		private Guid m_Identifier;
		private Guid m_MonitoringSettingId;
		private bool m_Enabled;
		private ThresholdType m_Type;
		private TargetNodeType m_TargetNodeType;
		private StatisticalMethod m_StatisticalMethod;
		private float m_ThresholdValue;
		private string m_ExceededEventId;
		private string m_RecoveryEventId;
		private int m_ConsecutivePeriod;
		private bool m_Renotify;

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
		/// 監視設定ID
		/// </summary>
		[DataMember]
		public Guid MonitoringSettingId
		{
			get { return this.m_MonitoringSettingId; }
			set
			{
				this.m_MonitoringSettingId = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "MonitoringSettingId", "System.Guid", this.m_MonitoringSettingId );
			}
		}

		/// <summary>
		/// 有効状態
		/// </summary>
		[DataMember]
		public bool Enabled
		{
			get { return this.m_Enabled; }
			set
			{
				this.m_Enabled = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Enabled", "System.Boolean", this.m_Enabled );
			}
		}

		/// <summary>
		/// 種別
		/// </summary>
		[DataMember]
		public ThresholdType Type
		{
			get { return this.m_Type; }
			set
			{
				this.m_Type = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Type", "ThresholdType", this.m_Type );
			}
		}

		/// <summary>
		/// 対象ノード種別
		/// </summary>
		[DataMember]
		public TargetNodeType TargetNodeType
		{
			get { return this.m_TargetNodeType; }
			set
			{
				this.m_TargetNodeType = value;
				// Property and enum type share the name TargetNodeType; the string passed to
				// AddDiff is the type name, which here equals the property name.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "TargetNodeType", "TargetNodeType", this.m_TargetNodeType );
			}
		}

		/// <summary>
		/// 判定方法
		/// </summary>
		[DataMember]
		public StatisticalMethod StatisticalMethod
		{
			get { return this.m_StatisticalMethod; }
			set
			{
				this.m_StatisticalMethod = value;
				// Same pattern as TargetNodeType: the property name doubles as its enum type name.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "StatisticalMethod", "StatisticalMethod", this.m_StatisticalMethod );
			}
		}

		/// <summary>
		/// 閾値
		/// </summary>
		[DataMember]
		public float ThresholdValue
		{
			get { return this.m_ThresholdValue; }
			set
			{
				this.m_ThresholdValue = value;
				// Stored at single precision, so a value such as 0.1 is held as roughly
				// 0.100000001, and exact equality tests against a double can fail.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ThresholdValue", "System.Single", this.m_ThresholdValue );
			}
		}

		/// <summary>
		/// 閾値オーバーイベントID
		/// </summary>
		[DataMember]
		public string ExceededEventId
		{
			get { return this.m_ExceededEventId; }
			set
			{
				this.m_ExceededEventId = value;
				// Event ids are strings with no format check; null, empty and identical exceeded
				// and recovery ids are all accepted.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ExceededEventId", "System.String", this.m_ExceededEventId );
			}
		}

		/// <summary>
		/// 正常復帰イベントID
		/// </summary>
		[DataMember]
		public string RecoveryEventId
		{
			get { return this.m_RecoveryEventId; }
			set
			{
				this.m_RecoveryEventId = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "RecoveryEventId", "System.String", this.m_RecoveryEventId );
			}
		}

		/// <summary>
		/// 継続期間
		/// </summary>
		[DataMember]
		public int ConsecutivePeriod
		{
			get { return this.m_ConsecutivePeriod; }
			set
			{
				this.m_ConsecutivePeriod = value;
				// Any int is accepted here, including zero and negative values.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ConsecutivePeriod", "System.Int32", this.m_ConsecutivePeriod );
			}
		}

		/// <summary>
		/// 再通報設定
		/// </summary>
		[DataMember]
		public bool Renotify
		{
			get { return this.m_Renotify; }
			set
			{
				this.m_Renotify = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Renotify", "System.Boolean", this.m_Renotify );
			}
		}

		#endregion
	}

	/// <summary>
	/// 監視閾値コレクションクラス
	/// </summary>
	[CollectionDataContract]
	public class MonitoringThresholdCollection : ModelCollection<MonitoringThreshold>
	{
	}
}
