namespace ZenvoNor.WebConnector.Logics.Impl.v20131013
{
	/// <summary>
	/// データストア検索に関する情報を処理するクラスです。
	/// </summary>
	/// <remarks>上位互換性を担保するためのクラスです。
	/// 実際の利用では、このクラスを継承して実装してください。
	/// </remarks>
	internal partial class HostSearchLogic_Datastore : HostSearchLogicBase
	{
	}
}
