/*
 * Holds one IP address range as a serializable data contract: an identifier, the owning pool's
 * Guid, a name, a start and end address, a range type, and a public start and end address pair.
 * Every property except ElementId and Identifier first stores its new value. Then, when
 * IgnoreDiffFlag is false, it calls AddDiff with the property name, a type-name string and the
 * stored value. ElementId and Identifier share m_Identifier and never call AddDiff, so changing
 * the identifier leaves no diff entry.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  ///<summary>
  ///IPアドレス範囲情報
  ///</summary>
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class IpAddressRange : ModelBase {

    /// <summary>
    /// Backing field for both Identifier and ElementId; it stays Guid.Empty until one of them is
    /// set.
    /// </summary>
    private global::System.Guid m_Identifier;

    private global::System.Guid m_IpAddressPoolId;

    private string m_Name;

    /// <summary>
    /// IPAddress is a reference type, so this field and the other address fields hold whatever
    /// instance is assigned, including null. Nothing here compares start with end or checks that
    /// both use the same address family.
    /// </summary>
    private global::System.Net.IPAddress m_StartAddress;

    private global::System.Net.IPAddress m_EndAddress;

	private IpAddressRangeType m_Type;

	private global::System.Net.IPAddress m_PublicStartAddress;

	private global::System.Net.IPAddress m_PublicEndAddress;

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override System.Guid ElementId {
      get {
        return this.Identifier;
      }
      // Routes through Identifier rather than the field, so ElementId and Identifier always read
      // and write the same value.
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

    /// <summary>IPアドレス範囲識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid IpAddressPoolId {
      get {
        return this.m_IpAddressPoolId;
      }
      set {
        // The value is stored before the diff call, so AddDiff receives the new Guid. There is no
        // comparison with the old value, so assigning the same Guid again still records a diff
        // while IgnoreDiffFlag is false.
        this.m_IpAddressPoolId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("IpAddressPoolId", "System.Guid", this.m_IpAddressPoolId);
        }
      }
    }

    /// <summary>IP範囲の名前を取得設定します。</summary>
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

    /// <summary>開始IPアドレスを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Net.IPAddress StartAddress {
      get {
        return this.m_StartAddress;
      }
      set {
        this.m_StartAddress = value;
        if(this.IgnoreDiffFlag == false) {
      this.AddDiff("StartAddress", "System.Net.IPAddress", this.m_StartAddress);
        }
      }
    }


    /// <summary>終了IPアドレスを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Net.IPAddress EndAddress {
      get {
        return this.m_EndAddress;
      }
      set {
        this.m_EndAddress = value;
        if(this.IgnoreDiffFlag == false) {
      this.AddDiff("EndAddress", "System.Net.IPAddress", this.m_EndAddress);
        }
      }
    }

	[global::System.Runtime.Serialization.DataMemberAttribute()]
	public IpAddressRangeType Type {
		get {
			return this.m_Type;
		}
		set {
			// The type-name string here is the bare enum name, while framework types above are
			// given with their namespace, such as System.Net.IPAddress.
			this.m_Type = value;
			if (this.IgnoreDiffFlag == false) {
				this.AddDiff("Type", "IpAddressRangeType", this.m_Type);
			}
		}
	}

	[global::System.Runtime.Serialization.DataMemberAttribute()]
	public global::System.Net.IPAddress PublicStartAddress {
		get {
			return this.m_PublicStartAddress;
		}
		set {
			// Set independently of StartAddress and EndAddress; changing the private range does
			// not touch this public pair, and the reverse also holds.
			this.m_PublicStartAddress = value;
			if (this.IgnoreDiffFlag == false) {
				this.AddDiff("PublicStartAddress", "System.Net.IPAddress", this.m_PublicStartAddress);
			}
		}
	}

	[global::System.Runtime.Serialization.DataMemberAttribute()]
	public global::System.Net.IPAddress PublicEndAddress {
		get {
			return this.m_PublicEndAddress;
		}
		set {
			this.m_PublicEndAddress = value;
			if (this.IgnoreDiffFlag == false) {
				this.AddDiff("PublicEndAddress", "System.Net.IPAddress", this.m_PublicEndAddress);
			}
		}
	}
  }
}
