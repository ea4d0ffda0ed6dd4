/*
 * Holds one privilege as a serializable data contract, with an identifier, a parent Guid, a name,
 * a keyword, a description and an order number. Every property except ElementId and Identifier
 * stores its value and then, when IgnoreDiffFlag is false, calls AddDiff with the property name, a
 * type-name string and the new value. ElementId reads and writes Identifier, so both share
 * m_Identifier and no diff is recorded for either.
 */
namespace ZenvoNor.Model {
	///-------------------------------------------------------------------------
	///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
	///- 直接修正しないよう注意してください。
	///-------------------------------------------------------------------------
	///<summary>
	///権限モデル
	///</summary>
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public class Privilege : ModelBase {

		private global::System.Guid m_Identifier;

		/// <summary>
		/// Parent link by Guid; it stays Guid.Empty until set, and nothing here checks that it
		/// differs from the privilege's own identifier.
		/// </summary>
		private global::System.Guid m_ParentId;

		private string m_Name;

		private string m_Keyword;

		private string m_Description;

		/// <summary>
		/// Plain int ordering value, 0 until set; duplicates and negatives are not rejected here.
		/// </summary>
		private int m_OrderNo;

		///<summary>識別子取得設定プロパティ</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public override System.Guid ElementId {
			get {
				return this.Identifier;
			}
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

		/// <summary>親識別子を取得設定します。</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.Guid ParentId {
			get {
				return this.m_ParentId;
			}
			set {
        // Stored before AddDiff runs, so the diff carries the new parent Guid; an unchanged value
        // is still recorded.
        this.m_ParentId = value;
        if (this.IgnoreDiffFlag == false) {
          this.AddDiff("ParentId", "System.Guid", this.m_ParentId);
        }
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

		/// <summary>キーワードを取得設定します。</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string Keyword {
			get {
				return this.m_Keyword;
			}
			set {
        this.m_Keyword = value;
        if (this.IgnoreDiffFlag == false) {
          this.AddDiff("Keyword", "System.String", this.m_Keyword);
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

		/// <summary>順番を取得設定します。</summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public int OrderNo {
			get {
				return this.m_OrderNo;
			}
			set {
        // Assigning 3, for example, stores 3 and, when diffs are not ignored, adds a diff with the
        // name "OrderNo", the type "System.Int32" and the value 3.
        this.m_OrderNo = value;
        if (this.IgnoreDiffFlag == false) {
          this.AddDiff("OrderNo", "System.Int32", this.m_OrderNo);
        }
			}
		}
	}
}
