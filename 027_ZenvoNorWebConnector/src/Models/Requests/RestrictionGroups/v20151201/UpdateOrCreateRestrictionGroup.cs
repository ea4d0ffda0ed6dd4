using ZenvoNor.WebConnector.Models.Base;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name = "UpdateOrCreateRestrictionGroup", Namespace = "ZenvoNor.WebConnector.Models.Requests.RestrictionGroups.v20151201")]
	public class UpdateOrCreateRestrictionGroup : global::System.Runtime.Serialization.IExtensibleDataObject
	{
		private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		private string NameField;
		private string GroupField;
		private StringCollection HostsField;
		public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}
		[DataMember]
		public string Name {
			get {
				return this.NameField;
			}
			set {
				this.NameField = value;
			}
		}
		[DataMember(Order = 1)]
		public string Group {
			get {
				return this.GroupField;
			}
			set {
				this.GroupField = value;
			}
		}
		[DataMember(Order = 2)]
		public StringCollection Hosts {
			get {
				return this.HostsField;
			}
			set {
				this.HostsField = value;
			}
		}
	}
}
