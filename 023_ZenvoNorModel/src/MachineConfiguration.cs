/*
 * Describes one named configuration entry tied to a machine by MachineId, with its kind in Type
 * and its content as a free-form string in Data; a collection type wraps lists of them. Setters
 * other than the identifier pair store the value and then pass it to AddDiff unless IgnoreDiffFlag
 * is true.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace ZenvoNor.Model
{
	/// <summary>
	/// 設定情報クラス
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class MachineConfiguration : ModelBase
	{
		#region 変数

		private Guid m_Identifier;
		private string m_Name;
		private MachineConfigrationType m_Type;
		private string m_Data;
		private Guid m_MachineId;

		#endregion

		#region プロパティ

		/// <summary>
		/// 要素ID
		/// </summary>
		[DataMember]
		public override Guid ElementId
		{
			// Alias of Identifier; writes here bypass AddDiff as well.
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
		/// 設定情報名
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
		/// 設定種別
		/// </summary>
		[DataMember]
		public MachineConfigrationType Type
		{
			get { return this.m_Type; }
			set
			{
				this.m_Type = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("Type", "MachineConfigrationType", this.m_Type);
			}
		}

		/// <summary>
		/// データ
		/// </summary>
		[DataMember]
		public string Data
		{
			get { return this.m_Data; }
			set
			{
				this.m_Data = value;
				// Data is kept as an opaque string; no format or length is checked, and null is
				// accepted.
				if (this.IgnoreDiffFlag == false) this.AddDiff("Data", "System.String", this.m_Data);
			}
		}

		/// <summary>
		/// 仮想サーバID
		/// </summary>
		[DataMember]
		public Guid MachineId
		{
			get { return this.m_MachineId; }
			set
			{
				this.m_MachineId = value;
				// MachineId is a plain Guid, so Guid.Empty is accepted and reported to AddDiff
				// like any other value.
				if (this.IgnoreDiffFlag == false) this.AddDiff("MachineId", "System.Guid", this.m_MachineId);
			}
		}
		#endregion
	}

	/// <summary>
	/// 設定情報コレクションクラス
	/// </summary>
	[CollectionDataContract]
	public class MachineConfigurationCollection : ModelCollection<MachineConfiguration>
	{
	}
}
