namespace ZenvoNor.Model {
	///-------------------------------------------------------------------------
	///- （注意） このファイルは自動生成ツールにより上書きが行なわれます。
	///- 直接修正しないよう注意してください。
	///-------------------------------------------------------------------------
	[global::System.Runtime.Serialization.CollectionDataContractAttribute()]
	public class OrganizedDefinitionCollection : ModelCollection<OrganizedDefinition> {


		/// <summary>OrganizedDefinitionCollectionの新しいインスタンスを初期化します。</summary>
		public OrganizedDefinitionCollection() {
		}

	}
}
