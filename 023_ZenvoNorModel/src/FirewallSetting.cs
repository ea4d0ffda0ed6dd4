using System;
using System.Collections.Generic;

using System.Runtime.Serialization;


namespace ZenvoNor.Model
{
	/// <summary>
	/// 隔離レイヤ属性にかかる、FW設定情報
	/// </summary>
	[DataContract]
	public class FirewallSetting : ModelBase
	{
		private Guid m_Identifier;
		private Guid m_NetworkId;
		private bool m_EnableFlag;
		private string m_FirewallName;
		private bool m_AddressTranslationFlag;

		/// <summary>
		/// FirewallDeviceId is an auto-property and never records a diff.
		/// </summary>
		[DataMember]
		public Guid FirewallDeviceId { get; set; }
		[DataMember]
		public FirewallProfile[] FirewallProfiles
		{
			get
			{
				// The lazy check is needed because deserialization can bypass the field
				// initializer or set the array to null; the getter then still never returns null.
				if (m_FirewallProfiles == null)
				{
					m_FirewallProfiles = new FirewallProfile[0];
				}
				return m_FirewallProfiles;
			}
			// Callers (ssc's firewall setting commands, the web console) replace the whole array;
			// the change is never recorded as a diff.
			set { m_FirewallProfiles = value; }
		}
		private FirewallProfile[] m_FirewallProfiles = new FirewallProfile[0];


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
			// Identifier does not record a diff, unlike NetworkId, EnableFlag, FirewallName and
			// AddressTranslationFlag.
			get { return this.m_Identifier; }
			set
			{
				this.m_Identifier = value;
			}
		}
		/// <summary>
		/// 設定対象のネットワークID
		/// </summary>
		[DataMember]
		public Guid NetworkId
		{
			get { return this.m_NetworkId; }
			set
			{
				this.m_NetworkId = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("NetworkId", "System.Guid", this.m_NetworkId);
			}
		}
		/// <summary>
		/// 利用可否フラグ
		/// </summary>
		[DataMember]
		public bool EnableFlag
		{
			get { return this.m_EnableFlag; }
			set
			{
				this.m_EnableFlag = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("EnableFlag", "System.Boolean", this.m_EnableFlag);
			}
		}
		/// <summary>
		/// ファイアウォール名
		/// </summary>
		[DataMember]
		public string FirewallName
		{
			get { return this.m_FirewallName; }
			set
			{
				this.m_FirewallName = value;
				if (this.IgnoreDiffFlag == false) this.AddDiff("FirewallName", "System.String", this.m_FirewallName);
			}
		}
		/// <summary>
		/// アドレス変換機能フラグ
		/// </summary>
		[DataMember]
		public bool AddressTranslationFlag
		{
			get { return this.m_AddressTranslationFlag; }
			set
			{
				this.m_AddressTranslationFlag = value;
				// With IgnoreDiffFlag set, the flag still changes but nothing is recorded.
				if (this.IgnoreDiffFlag == false) this.AddDiff("AddressTranslationFlag", "System.Boolean", this.m_AddressTranslationFlag);
			}
		}


		#endregion
	}

	/// <summary>
	/// FWの設定情報コレクションクラス
	/// </summary>
	[CollectionDataContract]
	public class FirewallSettingCollection : ModelCollection<FirewallSetting>
	{
	}

}
