/*
 * Records one target of an operation as a serializable data contract: its own identifier, an event
 * number and a job number as strings, the target's Guid, free-text target information, and the
 * target's element type. It also holds the execution status, hardware status and changed status
 * type. Every property except ElementId and Identifier stores its value and then, when
 * IgnoreDiffFlag is false, passes the property name, a type-name string and the new value to
 * AddDiff. ElementId reads and writes Identifier, so the two share m_Identifier and identifier
 * changes are never recorded.
 */
namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.DataContractAttribute()]
  public class OperationTarget : ModelBase {

    private global::System.Guid m_Identifier;

    /// <summary>
    /// Event and job numbers are kept as strings, not integers, so leading zeros or non-digit
    /// characters pass through unchanged.
    /// </summary>
    private string m_EventNumber;

    private string m_JobNumber;

    /// <summary>
    /// A bare Guid; which kind of element it refers to is given separately by m_TargetType, so the
    /// two should be set together.
    /// </summary>
    private global::System.Guid m_TargetId;

    private string m_TargetInformation;

    private ElementType m_TargetType;

/// <summary>
/// The three status fields are independent enums; setting one does not change or validate the
/// others.
/// </summary>
private ExecuteStatus m_ExecuteStatus;
    private HardwareStatus m_HardwareStatus;

    private StatusType m_ChangedStatusType;

    ///<summary>識別子取得設定プロパティ</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public override System.Guid ElementId {
      get {
        return this.Identifier;
      }
      // Assigning ElementId sets Identifier, so the two can never differ.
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

    /// <summary>イベント識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string EventNumber {
      get {
        return this.m_EventNumber;
      }
      set {
        this.m_EventNumber = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("EventNumber", "System.String", this.m_EventNumber);
        }
      }
    }

    /// <summary>ジョブ番号を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string JobNumber {
      get {
        return this.m_JobNumber;
      }
      set {
        this.m_JobNumber = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("JobNumber", "System.String", this.m_JobNumber);
        }
      }
    }

    ///	<summary>ターゲット識別子を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Guid TargetId {
      get {
        return this.m_TargetId;
      }
      set {
        // Stored first so AddDiff sees the new Guid; reassigning an equal value still records a
        // diff, because no comparison is made.
        this.m_TargetId = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("TargetId", "System.Guid", this.m_TargetId);
        }
      }
    }

    /// <summary>ターゲット情報を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string TargetInformation {
      get {
        return this.m_TargetInformation;
      }
      set {
        this.m_TargetInformation = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("TargetInformation", "System.String", this.m_TargetInformation);
        }
      }
    }

    ///	<summary>ターゲットタイプを取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public ElementType TargetType {
      get {
        return this.m_TargetType;
      }
      set {
        this.m_TargetType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("TargetType", "ElementType", this.m_TargetType);
        }
      }
    }

    /// <summary>実行状態を取得設定します。</summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public ExecuteStatus ExecuteStatus {
      get {
        return this.m_ExecuteStatus;
      }
      // Each status change made while IgnoreDiffFlag is false adds a diff carrying the enum value
      // just stored.
      set {
        this.m_ExecuteStatus = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("ExecuteStatus", "ExecuteStatus", this.m_ExecuteStatus);
        }
      }
    }

      [global::System.Runtime.Serialization.DataMemberAttribute()]
      public HardwareStatus HardwareStatus {
          get {
              return this.m_HardwareStatus;
          }
          set {
              // Follows the same store-then-record order as the other setters; the type-name
              // string matches the enum name HardwareStatus.
              this.m_HardwareStatus = value;
              if (this.IgnoreDiffFlag == false) {
                  this.AddDiff("HardwareStatus", "HardwareStatus", this.m_HardwareStatus);
              }
          }
      }

       [global::System.Runtime.Serialization.DataMemberAttribute()]
    public StatusType ChangedStatusType {
      get {
        return this.m_ChangedStatusType;
      }
      set {
        // The property name ChangedStatusType differs from its enum type, so AddDiff receives
        // "ChangedStatusType" as the name and "StatusType" as the type string.
        this.m_ChangedStatusType = value;
        if(this.IgnoreDiffFlag == false) {
          this.AddDiff("ChangedStatusType", "StatusType", this.m_ChangedStatusType);
        }
      }
    }
  }
}
