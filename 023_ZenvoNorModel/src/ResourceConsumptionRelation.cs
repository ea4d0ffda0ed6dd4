/*
 * Links a resource pool to a resource that consumes it, using two Guids. ElementId reads and
 * writes ResourcePoolId. The constructor assigns ElementId and then TargetId. No setter calls
 * AddDiff, so changes to either id are never recorded.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class ResourceConsumptionRelation : ModelBase {

    private global::System.Guid m_ResourcePoolId;

    private global::System.Guid m_TargetId;

    /// <summary>関連属性を初期化します。</summary>
    public ResourceConsumptionRelation(global::System.Guid elementId, global::System.Guid targetId) {
      // The first argument lands in m_ResourcePoolId by way of ElementId. Without a parameterless
      // constructor, both Guids are required, and neither is checked against Guid.Empty.
      this.ElementId = elementId;
      this.TargetId = targetId;
    }

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override global::System.Guid ElementId {
      get {
        return this.ResourcePoolId;
      }
      set {
        this.ResourcePoolId = value;
      }
    }

    /// <summary>リソースプール識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid ResourcePoolId {
      get {
        return this.m_ResourcePoolId;
      }
      set {
        this.m_ResourcePoolId = value;
      }
    }

    /// <summary>消費リソース識別子を取得設定します。</summary>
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
