/*
 * Links one OS customization setting to a target resource by two Guids. The constructor assigns
 * ElementId, which writes OsCustomSettingId, and then TargetId. No setter calls AddDiff, so
 * changes to either id are never recorded as diffs.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class OsCustomSettingRelation : ModelBase {

    private global::System.Guid m_OsCustomSettingId;

    private global::System.Guid m_TargetId;

    /// <summary>
    /// No parameterless constructor is declared, so code creating an instance must supply both
    /// Guids; Guid.Empty is accepted without a check.
    /// </summary>
    public OsCustomSettingRelation(global::System.Guid elementId, global::System.Guid targetId) {
      this.ElementId = elementId;
      this.TargetId = targetId;
    }

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override global::System.Guid ElementId {
      get {
        return this.OsCustomSettingId;
      }
      // ElementId is an alias for OsCustomSettingId; both read and write m_OsCustomSettingId.
      set {
        this.OsCustomSettingId = value;
      }
    }

    /// <summary>OSカスタマイズ定義識別子を取得設定します。</summary>
    /// 
    /// <remarks>
    /// ここにあるプロパティは冗長です。
    /// ElementIdプロパティを参照してください。
    /// </remarks>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid OsCustomSettingId {
      get {
        return this.m_OsCustomSettingId;
      }
      set {
        this.m_OsCustomSettingId = value;
      }
    }

    /// <summary>
    /// OSカスタマイズ設定が適用されるリソースのIDを取得設定します。
    /// End01へのリンク用の一時的な項目です。
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid TargetId {
      get {
        return this.m_TargetId;
      }
      set {
        this.m_TargetId = value;
      }
    }
  }
}
