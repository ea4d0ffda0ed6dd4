/*
 * Records when one scenario was entered, modified and deployed, along with an identifier and the
 * scenario's Guid. The three timestamps are nullable DateTime values, where null means the time is
 * not set. Every property except ElementId and Identifier stores its value and then, when
 * IgnoreDiffFlag is false, calls AddDiff with the property name, a type-name string and the new
 * value. ElementId reads and writes Identifier, which shares m_Identifier and records no diff.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class ScenarioAccessHistory : ModelBase {

    private global::System.Guid m_Identifier;

    private global::System.Guid m_ScenarioId;

    /// <summary>
    /// Nullable so that a missing time can be held as null rather than DateTime.MinValue; the same
    /// holds for m_Modify and m_Deploy.
    /// </summary>
    private global::System.Nullable<System.DateTime> m_Entry;

    private global::System.Nullable<System.DateTime> m_Modify;

    private global::System.Nullable<System.DateTime> m_Deploy;

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override System.Guid ElementId {
      get {
        return this.Identifier;
      }
      // Goes through Identifier, so ElementId and Identifier can never disagree.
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

    /// <summary>シナリオ識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid ScenarioId {
      get {
        return this.m_ScenarioId;
      }
      set {
        this.m_ScenarioId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("ScenarioId", "System.Guid", this.m_ScenarioId);
        }
      }
    }

    /// <summary>エントリー日時を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.DateTime> Entry {
      get {
        return this.m_Entry;
      }
      set {
        // Null is stored and recorded like any other value. The type string "System.DateTime?"
        // marks the nullable form in the diff.
        this.m_Entry = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Entry", "System.DateTime?", this.m_Entry);
        }
      }
    }

    /// <summary>修正日時を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.DateTime> Modify {
      get {
        return this.m_Modify;
      }
      set {
        this.m_Modify = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Modify", "System.DateTime?", this.m_Modify);
        }
      }
    }

    /// <summary>デプロイ日時を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.DateTime> Deploy {
      get {
        return this.m_Deploy;
      }
      set {
        // Independent of Entry and Modify: nothing here keeps the three times in order, so a
        // deploy time earlier than the entry time is accepted.
        this.m_Deploy = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Deploy", "System.DateTime?", this.m_Deploy);
        }
      }
    }
  }
}
