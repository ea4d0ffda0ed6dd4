/*
 * Holds service-period and ordering data tied to a parent element by ParentId: start and end
 * dates, owner and actor names, the ordering user and the order date. The three dates are
 * nullable, so "not set" is distinct from any real date. Setters except the identifier pair store
 * the value and then pass it to AddDiff unless IgnoreDiffFlag is true.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// サービスプロファイルクラス
	/// </summary>
	[DataContract]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	[SuppressMessage( "Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces" )]
	public class ServiceProfile : ModelBase
	{
		#region 変数

		/// <summary>
		/// Shared storage for ElementId and Identifier; neither setter reports to AddDiff.
		/// </summary>
		private Guid m_Identifier;
		private Guid m_ParentId;
		private DateTime? m_ServiceStartDate;
		private DateTime? m_ServiceEndDate;
		private string m_Owner;
		private string m_Actor;
		private Guid m_DemandUserId;
		private DateTime? m_DemandDate;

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
		public Guid Identifier
		{
			get { return this.m_Identifier; }
			set
			{
				this.m_Identifier = value;
			}
		}

		/// <summary>
		/// ParentId
		/// </summary>
		[DataMember]
		public Guid ParentId
		{
			get { return this.m_ParentId; }
			set
			{
				this.m_ParentId = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ParentId", "System.Guid", this.m_ParentId );
			}
		}

		/// <summary>
		/// 開始日
		/// </summary>
		[DataMember]
		public DateTime? ServiceStartDate
		{
			get { return this.m_ServiceStartDate; }
			set
			{
				this.m_ServiceStartDate = value;
				// Clearing the date passes null to AddDiff, with the type string
				// "System.DateTime?" marking the nullable form.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ServiceStartDate", "System.DateTime?", this.m_ServiceStartDate );
			}
		}

		/// <summary>
		/// 利用期限
		/// </summary>
		[DataMember]
		public DateTime? ServiceEndDate
		{
			get { return this.m_ServiceEndDate; }
			set
			{
				this.m_ServiceEndDate = value;
				// No ordering against ServiceStartDate is enforced, so an end date before the
				// start date is stored as given.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "ServiceEndDate", "System.DateTime?", this.m_ServiceEndDate );
			}
		}

		/// <summary>
		/// 所有者
		/// </summary>
		[DataMember]
		public string Owner
		{
			get { return this.m_Owner; }
			set
			{
				this.m_Owner = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Owner", "System.String", this.m_Owner );
			}
		}

		/// <summary>
		/// Actor
		/// </summary>
		[DataMember]
		public string Actor
		{
			get { return this.m_Actor; }
			set
			{
				this.m_Actor = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "Actor", "System.String", this.m_Actor );
			}
		}

		/// <summary>
		/// 発注者
		/// </summary>
		[DataMember]
		public Guid DemandUserId
		{
			get { return this.m_DemandUserId; }
			set
			{
				this.m_DemandUserId = value;
				// A non-nullable Guid, so an unset user shows as Guid.Empty rather than null,
				// unlike the nullable DemandDate.
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "DemandUserId", "System.Guid", this.m_DemandUserId );
			}
		}

		/// <summary>
		/// 発注日
		/// </summary>
		[DataMember]
		public DateTime? DemandDate
		{
			get { return this.m_DemandDate; }
			set
			{
				this.m_DemandDate = value;
				if ( this.IgnoreDiffFlag == false ) this.AddDiff( "DemandDate", "System.DateTime?", this.m_DemandDate );
			}
		}

		#endregion
	}

	/// <summary>
	/// サービスプロファイルコレクションクラス
	/// </summary>
	[CollectionDataContract]
	public class ServiceProfileCollection : ModelCollection<ServiceProfile>
	{
	}
}
