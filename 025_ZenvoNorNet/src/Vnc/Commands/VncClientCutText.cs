namespace ZenvoNor.Net.Vnc.Commands
{
	/// <summary>
	/// RFBプロトコル ClientCutText メッセージ
	/// </summary>
	public class VncClientCutText : VncCommandBase
	{
		/// <summary> クライアントからサーバにペーストされたテキストです。 </summary>
		private string text;

		/// <summary>
		/// 指定したテキストでVncClientCutTextクラスを初期化します。
		/// </summary>
		/// <param name="text">クライアントからサーバにペーストされたテキストです</param>
		public VncClientCutText(string text)
		{
			// Stored as given, null included; nothing here checks it.
			this.text = text;
		}

		/// <summary>
		/// ClientCutText メッセージを発行します。
		/// </summary>
		/// <param name="vnc">要求を発行するVncChannelインスタンス</param>
		internal override void Request(VncChannel vnc)
		{
			vnc.ClientCutText(this.text);
		}

		/// <summary>
		/// 文字列形式に変換
		/// </summary>
		public override string ToString()
		{
			// Text goes in unescaped, so line breaks in pasted text carry into the log, and null
			// shows as nothing after "text=".
			return string.Format("<{0}: text={1}>", GetType().Name, this.text);
		}
	}
}
