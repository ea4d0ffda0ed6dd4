using ZenvoNor.WebConnector.Models.Base;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201
{
	/// <summary>
	/// リストア制約グループ
	/// </summary>
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name = "RestrictionGroup", Namespace = "ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201")]
	public class RestrictionGroup : global::System.Runtime.Serialization.IExtensibleDataObject
	{
		private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		private string NameField;
		private string TypeField;
		private string GroupField;
		private HostDesignatorCollection HostsField;
		/// <summary>
		/// 拡張領域
		/// </summary>
		public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}
		/// <summary>
		/// name
		/// </summary>
		[DataMember]
		public string Name {
			get {
				return this.NameField;
			}
			set {
				this.NameField = value;
			}
		}
		/// <summary>
		/// type
		/// </summary>
		[DataMember]
		public string Type {
			get {
				return this.TypeField;
			}
			set {
				this.TypeField = value;
			}
		}
		/// <summary>
		/// group
		/// </summary>
		[DataMember(Order = 2)]
		public string Group {
			get {
				return this.GroupField;
			}
			set {
				this.GroupField = value;
			}
		}
		/// <summary>
		/// 所属するホスト名のコレクション
		/// </summary>
		[DataMember(Order = 3)]
		public HostDesignatorCollection Hosts {
			get {
				return this.HostsField;
			}
			set {
				this.HostsField = value;
			}
		}
	}
}
