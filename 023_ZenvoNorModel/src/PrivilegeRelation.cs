/*
 * Relates one privilege to one role by two Guids. The constructor sets ElementId, which writes
 * PrivilegeId, and then RoleId. None of the setters calls AddDiff, so changes to either id are
 * never recorded as diffs.
 */
namespace ZenvoNor.Model {
	///-------------------------------------------------------------------------
	///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
	///- 直接修正しないよう注意してください。
	///-------------------------------------------------------------------------
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public class PrivilegeRelation : ModelBase {

		private global::System.Guid m_PrivilegeId;

		private global::System.Guid m_RoleId;

    /// <summary>関連属性を初期化します。</summary>
    public PrivilegeRelation(global::System.Guid elementId, global::System.Guid roleId) {
      // Goes through ElementId, so the first argument ends up in m_PrivilegeId. No parameterless
      // constructor is declared, so both Guids must be supplied, and neither is checked.
      this.ElementId = elementId;
      this.RoleId = roleId;
    }

		///<summary>識別子取得設定プロパティ</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public override System.Guid ElementId {
			get {
				return this.PrivilegeId;
			}
			set {
				this.PrivilegeId = value;
			}
		}

		/// <summary>権限識別子を取得設定します。</summary>
		/// 
		/// <remarks>
		/// ここにあるプロパティは冗長です。
		/// ElementIdプロパティを参照してください。
		/// </remarks>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.Guid PrivilegeId {
			get {
				return this.m_PrivilegeId;
			}
			set {
				this.m_PrivilegeId = value;
			}
		}

		/// <summary>
		/// 権限グループ識別子を取得設定します。
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.Guid RoleId {
			get {
				return this.m_RoleId;
			}
			set {
				this.m_RoleId = value;
			}
		}
	}
}
