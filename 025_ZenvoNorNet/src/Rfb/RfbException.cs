using System;

namespace ZenvoNor.Net.Rfb
{
	/// <summary>
	/// RFBプロトコルの例外クラス
	/// </summary>
	public class RfbException : Exception
	{
		/// <summary>
		/// RfbExceptionクラスのコンストラクタです。
		/// </summary>
		public RfbException()
			: base()
		{ }
		/// <summary>
		/// RfbExceptionクラスのコンストラクタです。
		/// </summary>
		/// <param name="message">送出する例外の説明</param>
		public RfbException(string message)
			: base(message)
		{ }
		/// <summary>
		/// 指定したエラー メッセージおよびこの例外の原因となった内部例外への参照を使用して、RfbExceptionクラスの新しいインスタンスを初期化します
		/// </summary>
		/// <param name="message">例外の原因を説明するエラー メッセージ</param>
		/// <param name="innerException">現在の例外の原因である例外。innerException が null 参照の場合は、内部例外を使用しなくても現在の例外が発生するように指定します。</param>
		public RfbException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
