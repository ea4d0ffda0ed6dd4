using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name = "UpdateOrCreatePlacementRestriction", Namespace = "ZenvoNor.WebConnector.Models.Requests.PlacementRestrictions.v20151201")]
	public class UpdateOrCreatePlacementRestriction : global::System.Runtime.Serialization.IExtensibleDataObject
	{
		private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		private string GroupField;
		private string TypeField;
		private string SourceField;
		private string SourceTypeField;
		private string TargetField;
		private string TargetTypeField;
		private int? PriorityField;
		private bool? ForceField;
		private bool? WeakField;
		public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}
		[DataMember]
		public string Group {
			get {
				return this.GroupField;
			}
			set {
				this.GroupField = value;
			}
		}
		[DataMember]
		public string Type {
			get {
				return this.TypeField;
			}
			set {
				this.TypeField = value;
			}
		}
		[DataMember(Order = 2)]
		public string Source {
			get {
				return this.SourceField;
			}
			set {
				this.SourceField = value;
			}
		}
		[DataMember(Order = 3)]
		public string SourceType {
			get {
				return this.SourceTypeField;
			}
			set {
				this.SourceTypeField = value;
			}
		}
		[DataMember(Order = 4)]
		public string Target {
			get {
				return this.TargetField;
			}
			set {
				this.TargetField = value;
			}
		}
		[DataMember(Order = 5)]
		public string TargetType {
			get {
				return this.TargetTypeField;
			}
			set {
				this.TargetTypeField = value;
			}
		}
		[DataMember(Order = 6)]
		public int? Priority {
			get {
				return this.PriorityField;
			}
			set {
				this.PriorityField = value;
			}
		}
		[DataMember(Order = 7)]
		public bool? Force {
			get {
				return this.ForceField;
			}
			set {
				this.ForceField = value;
			}
		}
		[DataMember(Order = 8)]
		public bool? Weak {
			get {
				return this.WeakField;
			}
			set {
				this.WeakField = value;
			}
		}
	}
}
