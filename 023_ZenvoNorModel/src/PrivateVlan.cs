/*
 * Holds one private VLAN as a serializable data contract: an identifier, the Guid of its network
 * device, a name, the private VLAN type, and primary and secondary VLAN ids as ints. Every
 * property except ElementId and Identifier stores its value and then, when IgnoreDiffFlag is
 * false, passes the property name, a type-name string and the new value to AddDiff. ElementId
 * reads and writes Identifier, so both share m_Identifier and neither records a diff.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class PrivateVlan : ModelBase {

    private global::System.Guid m_Identifier;

    private global::System.Guid m_NetworkDeviceId;

    private string m_Name;

    private PrivateVlanType m_PrivateType;

    /// <summary>
    /// PrimaryId and SecondaryId are plain ints with no range check; any value, including zero or a
    /// negative number, is stored and recorded.
    /// </summary>
    private int m_PrimaryId;

    private int m_SecondaryId;

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override System.Guid ElementId {
      get {
        return this.Identifier;
      }
      // Setting ElementId sets Identifier, and no diff is added for either.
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

    /// <summary>ネットワークデバイス識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid NetworkDeviceId {
      get {
        return this.m_NetworkDeviceId;
      }
      set {
        this.m_NetworkDeviceId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("NetworkDeviceId", "System.Guid", this.m_NetworkDeviceId);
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
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Name", "System.String", this.m_Name);
        }
      }
    }

    /// <summary>プライベートVLANの種類を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public PrivateVlanType PrivateType {
      get {
        return this.m_PrivateType;
      }
      set {
        // The type string here is "PrivateVlanType", while the property is named PrivateType, so
        // the two AddDiff arguments differ.
        this.m_PrivateType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("PrivateType", "PrivateVlanType", this.m_PrivateType);
        }
      }
    }

    /// <summary>プライベートVLANのPrimary idのvlanIDを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public int PrimaryId {
      get {
        return this.m_PrimaryId;
      }
      set {
        // Stored without validation and recorded as "System.Int32"; for example, assigning 100
        // adds a diff with the name "PrimaryId" and the value 100.
        this.m_PrimaryId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("PrimaryId", "System.Int32", this.m_PrimaryId);
        }
      }
    }

    /// <summary>プライベートVLANのsecondary id のvlanIDを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public int SecondaryId {
      get {
        return this.m_SecondaryId;
      }
      set {
        // Independent of PrimaryId: nothing here keeps the secondary id different from the primary
        // id or tied to PrivateType.
        this.m_SecondaryId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("SecondaryId", "System.Int32", this.m_SecondaryId);
        }
      }
    }
  }
}
