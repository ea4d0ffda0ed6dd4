/*
 * Holds one role as a serializable data contract, with an identifier, a name, a role type and a
 * description. The Name, RoleType and Description setters store their value and then, when
 * IgnoreDiffFlag is false, call AddDiff with the property name, a type-name string and the new
 * value. ElementId reads and writes Identifier, so both share m_Identifier, and changing the
 * identifier records no diff.
 */
namespace ZenvoNor.Model {
	///-------------------------------------------------------------------------
	///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
	///- 直接修正しないよう注意してください。
	///-------------------------------------------------------------------------
	///<summary>
	///権限グループモデル
	///</summary>
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public class Role : ModelBase {

		private global::System.Guid m_Identifier;

		private string m_Name;

    /// <summary>
    /// The role type is an enum whose field type and property share the name RoleType.
    /// </summary>
    private RoleType m_RoleType;

		private string m_Description;

		///<summary>識別子取得設定プロパティ</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public override System.Guid ElementId {
			get {
				return this.Identifier;
			}
			// Assigning ElementId writes Identifier, so the two always hold the same Guid.
			set {
				this.Identifier = value;
			}
		}

		/// <summary>識別子を取得設定します。</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.Guid Identifier {
			get {
				return this.m_Identifier;
			}
			set {
				this.m_Identifier = value;
			}
		}

		/// <summary>名前を取得設定します。</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string Name {
			get {
				return this.m_Name;
			}
			set {
        this.m_Name = value;
        if (this.IgnoreDiffFlag == false) {
          this.AddDiff("Name", "System.String", this.m_Name);
        }
			}
		}

    /// <summary>権限グループタイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public RoleType RoleType {
      get {
        return this.m_RoleType;
      }
      set {
        // The property and its enum have the same name, so AddDiff receives "RoleType" twice. The
        // value is stored first so the diff carries the new role type.
        this.m_RoleType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("RoleType", "RoleType", this.m_RoleType);
        }
      }
    }

		/// <summary>説明を取得設定します。</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string Description {
			get {
				return this.m_Description;
			}
			set {
        this.m_Description = value;
        if (this.IgnoreDiffFlag == false) {
          this.AddDiff("Description", "System.String", this.m_Description);
        }
			}
		}
	}
}
