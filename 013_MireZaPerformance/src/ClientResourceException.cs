using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace MireZa.Performance
{
	/// <summary>
	/// クライアントリソース設定用の例外クラス
	/// </summary>
	[Serializable]
	public class ClientResourceException : Exception
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message">メッセージ</param>
		public ClientResourceException(string message) : base (message)
		{
		}
	}
}
