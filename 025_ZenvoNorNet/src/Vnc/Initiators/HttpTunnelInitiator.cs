/*
 * Prepares an RFB stream to reach a VNC server through an HTTP tunnel: Upgrade hands the stream to
 * an HTTP client, asks it to upgrade to ConnectTo with Basic credentials when both proxy fields
 * are set, and then checks the status line returned. 200 returns normally, 401 throws a
 * certification error, other 1xx to 3xx codes are only logged as warnings, and 4xx, 5xx or any
 * other code throws VncHttpTunnelException carrying the code. Subclasses can take over individual
 * codes through CheckStatusLineImpl.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Http;

namespace ZenvoNor.Net.Vnc.Initiators {

	/// <summary>
	/// Http Tunnel Serverを使用してVNCサーバに Upgradeを行うため、
	/// Http over VNC Encodingのイニシエータ
	/// </summary>
	public class HttpTunnelInitiator : IRfbInitiator {

		/// <summary>
		/// Must match the whole line with a space after the three-digit code: "HTTP/1.1 200 OK"
		/// captures 200.
		/// </summary>
		private static readonly Regex HTTP_STATUS_REGEX = new Regex(@"\AHTTP/[0-9]+\.[0-9]+ ([0-9]{3}) .*\z");

		//-------------------------------------
		// #region プロパティ
		//

		/// <summary>
		/// プロキシサーバへの接続に認証が必要な場合の認証ユーザ名
		/// </summary>
		public string ProxyUserName {
			get;
			set;
		}

		/// <summary>
		/// プロキシサーバへの接続に認証が必要な場合の認証パスワード
		/// </summary>
		public string ProxyPassword {
			get;
			set;
		}

		/// <summary>
		/// 接続先VNC共有デスクトップサーバのホスト名とポート番号の文字列
		/// </summary>
		public string ConnectTo {
			get;
			set;
		}

		//
		// #endregion
		//------------------------------------
		// #region コンストラクタ
		//

		/// <summary>
		/// HttpTunnelInitiatorオブジェクトを構築します（プロキシサーバ認証不要）
		/// </summary>
		/// <param name="connectTo">接続先VNC共有デスクトップサーバのホスト名とポート番号の文字列</param>
		public HttpTunnelInitiator(string connectTo) : this(connectTo, null, null) {
		}

		/// <summary>
		/// HttpTunnelInitiatorオブジェクトを構築します（プロキシサーバ認証必要）
		/// </summary>
		/// <param name="connectTo">接続先VNC共有デスクトップサーバのホスト名とポート番号の文字列</param>
		/// <param name="proxyUserName">プロキシサーバへの接続に認証が必要な場合の認証ユーザ名</param>
		/// <param name="proxyPassword">プロキシサーバへの接続に認証が必要な場合の認証パスワード</param>
		public HttpTunnelInitiator(string connectTo, string proxyUserName, string proxyPassword) {
			this.ConnectTo = connectTo;
			this.ProxyUserName = proxyUserName;
			this.ProxyPassword = proxyPassword;
		}

		//
		// #endregion
		//-------------------------------------
		// #region IRfbInitiatorメソッド
		//

		/// <summary>
		/// Vncサーバに接続できるように、Rfb接続を更新する。
		/// </summary>
		/// <param name="stream">Rfb接続のストリーム。</param>
		public void Upgrade(RfbStream stream) {

			HttpTunnelClient httpClient = new HttpTunnelClient(stream);
			// Credentials are attached only when both name and password are non-null; either one
			// alone sends none.
			if (ProxyUserName != null && ProxyPassword != null) {
				httpClient.BasicAuth = new NetworkCredential(ProxyUserName, ProxyPassword);
			}
			httpClient.Upgrade(ConnectTo);
			// The status is read after Upgrade returns; a null line means none was received and
			// throws.
			CheckHttpStatusCode(httpClient.Status);

		}

		internal void CheckHttpStatusCode(string status_line) {
			if (status_line == null) {
				throw new VncMessageNotSupportedException("Could not get http status line.");
			}
			Match match = HTTP_STATUS_REGEX.Match(status_line);
			if (!match.Success) {
				throw new VncMessageNotSupportedException(string.Format("Invalid Http Status line. {0}", status_line));
			}

			Log.Trace(string.Format("HTTP Status line = {0}", status_line));

			// The capture is always three digits, so int.Parse succeeds; a code with no
			// HttpStatusCode name still casts and prints as its number.
			HttpStatusCode status = (HttpStatusCode)int.Parse(match.Groups[1].Value);

			string message = string.Format("HTTP server returns {0}({1})", (int)status, status);
			// The subclass hook runs first; returning true accepts the status and skips the
			// generic handling below.
			if (CheckStatusLineImpl(status)) {
				return;
			}

			// others
			int firstDigit = (int)status / 100;
			switch (firstDigit) {
				case 1:	// Informational
				case 2: // Success
				case 3: // Redirection
					Log.Warn(message);
					break;
				case 4: // Client Error
				case 5: // Server Error
					Log.Error(message);
					throw new VncHttpTunnelException(message) { Code = status };
				// Codes 600 to 999 land here and throw as well.
				default:
					Log.Error(message);
					throw new VncHttpTunnelException(message) { Code = status };
			}
		}

		protected virtual bool CheckStatusLineImpl(HttpStatusCode status_code) {
			string message = string.Format("HTTP server returns {0}", status_code);
			// Only 200 is accepted; 401 throws VncCertificationException before the generic switch
			// is reached, and every other code returns false.
			switch (status_code) {
				case HttpStatusCode.OK:
					return true;
				case HttpStatusCode.Unauthorized:
					Log.Error(message);
					throw new VncCertificationException(message);
				default:
					return false;
			}
		}


		//
		// #endregion
		//-------------------------------------
		// #region System.Object 定義メソッド
		//

		public override string ToString() {
			return string.Format("<Connect {0}>", this.ConnectTo);
		}

		//
		// #endregion
	}

}
