namespace ZenvoNor.Model {
  ///-------------------------------------------------------------------------
  ///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
  ///- 直接修正しないよう注意してください。
  ///-------------------------------------------------------------------------
  [global::System.Runtime.Serialization.CollectionDataContractAttribute()]
  public class MonitoringSettingCollection : ModelCollection<MonitoringSetting> {

    /// <summary>MonitoringSettingCollectionの新しいインスタンスを初期化します。</summary>
    public MonitoringSettingCollection() {
    }

  }
}
