/*
 * Describes one restriction group with a name, type and description, linked to a parent group by
 * ParentGroupId; a collection type wraps lists of them. Setters other than the identifier pair
 * store the value and then pass it to AddDiff unless IgnoreDiffFlag is true.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// 隔離レイヤクラス
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class RestrictionGroup : ModelBase
	{
		#region 変数

		/// <summary>
		/// Backs both ElementId and Identifier; changes to it are never passed to AddDiff.
		/// </summary>
		private Guid m_Identifier;
		private string m_Name;
		private Guid m_ParentGroupId;
		private RestrictionGroupType m_Type;
		private string m_Description;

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
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
		public Guid Identifier
		{
			get { return this.m_Identifier; }
			set
			{
				this.m_Identifier = value;
			}
		}

		/// <summary>
		/// 隔離レイヤ名
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return this.m_Name; }
			set
			{
				this.m_Name = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("Name", "System.String", this.m_Name);
			}
		}

		/// <summary>
		/// 親ID
		/// </summary>
		[DataMember]
		public Guid ParentGroupId
		{
			get { return this.m_ParentGroupId; }
			set
			{
				this.m_ParentGroupId = value;
				// ParentGroupId is not compared with Identifier, so a group may name itself, or
				// Guid.Empty, as its parent; nothing here prevents cycles between groups.
				if (this.IgnoreDiffFlag == false) this.AddDiff("ParentGroupId", "System.Guid", this.m_ParentGroupId);
			}
		}

		/// <summary>
		/// 種別
		/// </summary>
		[DataMember]
		public RestrictionGroupType Type
		{
			get { return this.m_Type; }
			set
			{
				this.m_Type = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("Type", "RestrictionGroupType", this.m_Type);
			}
		}

		/// <summary>
		/// 説明
		/// </summary>
		[DataMember]
		public string Description
		{
			get { return this.m_Description; }
			set
			{
				this.m_Description = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("Description", "System.String", this.m_Description);
			}
		}

		#endregion
	}

	/// <summary>
	/// 隔離レイヤコレクションクラス
	/// </summary>
	[CollectionDataContract]
	public class RestrictionGroupCollection : ModelCollection<RestrictionGroup>
	{
	}
}
