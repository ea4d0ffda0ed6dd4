/*
 * Pairs an owner resource with a target resource by two Guids. ElementId is an alias for OwnerId.
 * The constructor assigns ElementId and then TargetId. No setter calls AddDiff, so edits to either
 * id leave no diff entry.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class ResourceAssignmentRelation : ModelBase {

    private global::System.Guid m_OwnerId;

    private global::System.Guid m_TargetId;

    /// <summary>関連属性を初期化します。</summary>
    public ResourceAssignmentRelation(global::System.Guid elementId, global::System.Guid targetId) {
      // The first argument is written through ElementId into m_OwnerId. No parameterless
      // constructor is declared, so both Guids must be passed, and Guid.Empty is accepted for
      // either.
      this.ElementId = elementId;
      this.TargetId = targetId;
    }

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override global::System.Guid ElementId {
      get {
        return this.OwnerId;
      }
      set {
        this.OwnerId = value;
      }
    }

    /// <summary>オーナーリソース識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid OwnerId {
      get {
        return this.m_OwnerId;
      }
      set {
        this.m_OwnerId = value;
      }
    }

    /// <summary>ターゲットリソース識別子を取得設定します。</summary>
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
