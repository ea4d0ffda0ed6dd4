/*
 * Defines one VLAN as a serializable data contract. It holds an identifier, the owning network's
 * Guid and a name. It also holds the VLAN type, private VLAN type, primary and secondary ids, port
 * group type, switch name and switch type, plus a low and high VLAN id. Most setters store the
 * value and then, when IgnoreDiffFlag is false, call AddDiff with the property name, a type-name
 * string and the new value. ElementId, Identifier, VlanLowId and VlanHighId never call AddDiff.
 * ElementId reads and writes Identifier, so both share m_Identifier.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class VlanDefinition : ModelBase {

    private global::System.Guid m_Identifier;

    /// <summary>
    /// Guid of the network this definition belongs to; Guid.Empty until set, and not checked here.
    /// </summary>
    private global::System.Guid m_NetworkId;

    private string m_Name;

    /// <summary>
    /// Two separate enum fields, one for the VLAN type and one for the private VLAN type; setting
    /// one does not update or check the other.
    /// </summary>
    private VlanType m_Type;

    private PrivateVlanType m_PrivateType;

    private int m_PrimaryId;

    private int m_SecondaryId;

    /// <summary>
    /// The field and property are named for a port group, but the enum type is NetworkType, and
    /// that is the type string AddDiff receives.
    /// </summary>
    private NetworkType m_PortGroupType;

    private string m_SwitchName;

    /// <summary>
    /// The switch is described by a free-text name plus a NetworkDeviceType enum, set independently
    /// of each other.
    /// </summary>
    private NetworkDeviceType m_SwitchType;

    /// <summary>
    /// These two ints back the obsolete VlanLowId and VlanHighId properties; nothing here keeps the
    /// low id at or below the high id.
    /// </summary>
    private int m_VlanLowId;

    private int m_VlanHighId;

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override System.Guid ElementId {
      get {
        return this.Identifier;
      }
      // Writing ElementId sets Identifier, so the same Guid is read back from either.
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

    /// <summary>ネットワーク識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid NetworkId {
      get {
        return this.m_NetworkId;
      }
      set {
        this.m_NetworkId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("NetworkId", "System.Guid", this.m_NetworkId);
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

    /// <summary>VLANタイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public VlanType Type {
      get {
        return this.m_Type;
      }
      set {
        // The property is named Type, but the type string passed is "VlanType"; the value is
        // stored before the call so the diff carries it.
        this.m_Type = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("Type", "VlanType", this.m_Type);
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
        // Any int is stored and recorded as "System.Int32"; nothing here ties it to Type or
        // PrivateType, or bounds it to a range.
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
        this.m_SecondaryId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("SecondaryId", "System.Int32", this.m_SecondaryId);
        }
      }
    }

    /// <summary>ポートグループタイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public NetworkType PortGroupType {
      get {
        return this.m_PortGroupType;
      }
      set {
        this.m_PortGroupType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("PortGroupType", "NetworkType", this.m_PortGroupType);
        }
      }
    }

    /// <summary>スイッチ名を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string SwitchName {
      get {
        return this.m_SwitchName;
      }
      set {
        // A null or empty switch name is stored and recorded without a check.
        this.m_SwitchName = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("SwitchName", "System.String", this.m_SwitchName);
        }
      }
    }

    /// <summary>スイッチタイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public NetworkDeviceType SwitchType {
      get {
        return this.m_SwitchType;
      }
      set {
        this.m_SwitchType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("SwitchType", "NetworkDeviceType", this.m_SwitchType);
        }
      }
    }

    /// <summary>開始VlanID番号を取得設定します。</summary>
    [global::System.Obsolete("このメンバはSSC3.0で廃止します。")]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public int VlanLowId {
      // Marked Obsolete without the error flag, so code that uses it still compiles but with a
      // warning. It is still a DataMember, so it is serialized. Its setter stores the int without
      // calling AddDiff.
      get {
        return this.m_VlanLowId;
      }
      set {
        this.m_VlanLowId = value;
      }
    }

    /// <summary>終了VlanID番号を取得設定します。</summary>
    [global::System.Obsolete("このメンバはSSC3.0で廃止します。")]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public int VlanHighId {
      get {
        return this.m_VlanHighId;
      }
      // Like VlanLowId, a change here is never reported through AddDiff, whatever the value of
      // IgnoreDiffFlag.
      set {
        this.m_VlanHighId = value;
      }
    }
  }
}
