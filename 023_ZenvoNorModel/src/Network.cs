/*
 * Describes a network as a serializable data contract: an identifier, a name, a direct flag, a
 * description, a resource pool type, a tenant id string and a network virtualization type. Each
 * setter other than ElementId and Identifier stores the value and then calls AddDiff with the
 * property name, a type-name string and the new value, unless IgnoreDiffFlag is true. ElementId is
 * an override that reads and writes Identifier, so both names address m_Identifier, and neither
 * records a diff.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class Network : ModelBase {

    private global::System.Guid m_Identifier;

    private string m_Name;

    /// <summary>
    /// Defaults to false until assigned. AddDiff receives it with the type name System.Boolean.
    /// </summary>
    private bool m_DirectFlag;

    private string m_Description;

    private ResourcePoolType m_ResourcePoolType;

    /// <summary>
    /// The tenant is held as a free string rather than a Guid like the identifier; null and empty
    /// values are stored and recorded without a check.
    /// </summary>
    private string m_TenantId;

    private NetworkVirtualizationType m_NetworkVirtualizationType;

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override System.Guid ElementId {
      get {
        return this.Identifier;
      }
      // Writing ElementId changes Identifier too, since both end in m_Identifier.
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
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Name", "System.String", this.m_Name);
        }
      }
    }

    /// <summary>直接指定ネットワーク構築フラグを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public bool DirectFlag {
      get {
        return this.m_DirectFlag;
      }
      set {
        this.m_DirectFlag = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("DirectFlag", "System.Boolean", this.m_DirectFlag);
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
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Description", "System.String", this.m_Description);
        }
      }
    }

    /// <summary>リソースプールタイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public ResourcePoolType ResourcePoolType {
      get {
        return this.m_ResourcePoolType;
      }
      set {
        // The property and its enum type share the name ResourcePoolType, so the first two AddDiff
        // arguments are the same string here.
        this.m_ResourcePoolType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("ResourcePoolType", "ResourcePoolType", this.m_ResourcePoolType);
        }
      }
    }

    /// <summary>テナントIDを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string TenantId {
      get {
        return this.m_TenantId;
      }
      set {
        // A setter without a check: a null tenant id is stored and passed to AddDiff as null.
        this.m_TenantId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("TenantId", "System.String", this.m_TenantId);
        }
      }
    }

    /// <summary>ネットワーク仮想化タイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public NetworkVirtualizationType NetworkVirtualizationType {
      get {
        return this.m_NetworkVirtualizationType;
      }
      set {
        // As with ResourcePoolType, the property name and the type-name string are identical
        // because the property is named after its enum.
        this.m_NetworkVirtualizationType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("NetworkVirtualizationType", "NetworkVirtualizationType", this.m_NetworkVirtualizationType);
        }
      }
    }
  }
}
