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
	[DataContract(Name = "RestrictionGroupList", Namespace = "ZenvoNor.WebConnector.Models.Responses.RestrictionGroups.v20151201")]
	public class RestrictionGroupList : global::System.Runtime.Serialization.IExtensibleDataObject
	{
		private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		private RestrictionGroups RestrictionGroupsField;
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
		/// リストア制約グループの一覧
		/// </summary>
		[DataMember]
		public RestrictionGroups RestrictionGroups {
			get {
				return this.RestrictionGroupsField;
			}
			set {
				this.RestrictionGroupsField = value;
			}
		}
	}
}
