namespace ZenvoNor.Provider {
	/// <summary>
	/// リコンストラクションを通す場合の種別
	/// </summary>
	public enum ReconstructionRequestType {
		/// <summary>
		/// モジュールへの登録要求
		/// </summary>
		Add,
		/// <summary>
		/// モジュールからの削除要求
		/// </summary>
		Remove,
		/// <summary>
		/// モジュールの変更要求
		/// </summary>
		Modify,
	}
}
