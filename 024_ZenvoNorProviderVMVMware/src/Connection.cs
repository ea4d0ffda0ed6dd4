/*
 * Wraps a VimService SOAP client in a per-server, per-user session object and keeps logged-in
 * sessions in a static pool, so repeated Get calls with the same URL and user reuse one login. Get
 * first asks the pool, which drops entries idle longer than the ReusableDeadline setting and
 * re-runs HealthCheck on the rest; otherwise it builds a new Connection, runs Connect (service
 * content fetch, version check, login) and HealthCheck, then pools it. Every property query
 * funnels into RetrieveProperties(PropertyFilterSpec[]), which tries once more on a fresh unpooled
 * login when the first call fails. The static Pool and ThumbprintRepos and the certificate
 * callback are shared by all instances and guarded by the static lock objects. The Create* methods
 * hand this connection to the managed-object wrapper types.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using VimApi;
using ZenvoNor.Common;
using ZenvoNor.Plugin;
using ZenvoNor.Provider;

namespace ZenvoNor.Provider.VM.VMware
{
	/// <summary>
	/// VimServiceの薄いラッパー。
	/// </summary>
	public class Connection
	{
	    /// <summary>
	    /// thumbprint形式
	    /// </summary>
	    const string ThumbprintFormat = "{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}:{9}:{10}:{11}:{12}:{13}:{14}:{15}:{16}:{17}:{18}:{19}";
        /// <summary>
        /// 排他ロック用
        /// </summary>
        private static Object lockObj = new Object();
        /// <summary>
        /// 排他ロック用
        /// </summary>
        private static Object lockApi = new Object();
        /// <summary>
        /// 排他ロック用
        /// </summary>
        private static Object lockCallback = new Object();

        /// <summary>
		/// コネクション・プール
		/// </summary>
		private static Dictionary<string, Connection> Pool = new Dictionary<string, Connection>();
        /// <summary>
        /// Counters used only in log messages: UnmanagedConnection counts Add attempts that found
        /// the key already pooled, and IndependedConnection counts removals made through
        /// RemoveConnectionFromPool. Disconnect removes entries without touching either counter.
        /// </summary>
        private static int UnmanagedConnection = 0;
        private static int IndependedConnection = 0;

        /// <summary>
        /// thumbprint登録
        /// </summary>
        private static Dictionary<string, string> ThumbprintRepos = new Dictionary<string, string>();

        /// <summary>
        /// 最終使用時刻
        /// </summary>
        private DateTime LastUsed = DateTime.Now;

		/// <summary>
		/// 接続先URL
		/// </summary>
		private Uri url;
		/// <summary>
		/// ユーザ
		/// </summary>
		private string user;
		/// <summary>
		/// パスワード
		/// </summary>
		private string pass;
        /// <summary>
        /// タイムアウト秒
        /// </summary>
        private int timeout;
		/// <summary>
		/// VimService
		/// </summary>
		private VimService _service;
		/// <summary>
		/// ServiceContent
		/// </summary>
		private ServiceContent _sic;
		/// <summary>
		/// ServiceInstance
		/// </summary>
		private ServiceInstance _srvInst;

		/// <summary>
		/// These expose the values given to the constructor; RetrieveProperties reads the same
		/// fields to log in again when its first call fails.
		/// </summary>
		internal Uri Url { get { return url; } }
		internal string User { get { return user; } }
		internal string Pass { get { return pass; } }

		/// <summary>
		/// Every read of this property stamps LastUsed under a lock on this instance, and
		/// GetConnectionFromPool measures the reuse deadline from that stamp. Code that calls
		/// through VimService therefore keeps a pooled connection alive, while code touching
		/// _service directly, as Connect and Disconnect do, does not.
		/// </summary>
		internal VimService VimService
		{
			get
			{
                lock (this)
                {
                    LastUsed = DateTime.Now;
                }
				return _service;
			}
		}

		/// <summary>
		/// Null before Connect succeeds and after Disconnect; IsExpired is defined by exactly that
		/// null check.
		/// </summary>
		public ServiceContent ServiceContent { get { return _sic; } }

        /// <summary>
        /// RootフォルダのMoRef
        /// </summary>
        internal ManagedObjectReference RootFolder { get { return _sic.rootFolder; } }

        /// <summary>
        /// 期限切れかどうか
        /// </summary>
        public bool IsExpired { get { return _sic == null; } }

		public ServiceInstance ServiceInstance { get { return _srvInst; } }

		/// <summary>
		/// Builds a new LicenseManager wrapper on each read, bound to the license manager reference
		/// held in the service content.
		/// </summary>
		internal LicenseManager LicenseManager { get { return new LicenseManager(this, ServiceContent.licenseManager); } }
		/// <summary>
		/// Set in Connect only when the service content carries a session manager reference, and
		/// cleared by Disconnect, so it may be null.
		/// </summary>
		internal SessionManager SessionManager { get; private set; }

		internal DateTime ServerLoginTime
		{
			get
			{
				// Both checks are needed: SessionManager is null after Disconnect or when the
				// server reported none, and CurrentSession may also be null; either case yields
				// DateTime.MinValue.
				if (this.SessionManager.IsNotNull() && this.SessionManager.CurrentSession.IsNotNull())
				{
					return this.SessionManager.CurrentSession.loginTime;
				}
				return DateTime.MinValue;
			}
		}

		internal string ServerLocale
		{
			get
			{
				if (this.SessionManager.IsNotNull() && this.SessionManager.CurrentSession.IsNotNull())
				{
					// Example: locale en_US and message locale en give en_US(en); without a
					// session the text is empty.
					return string.Format("{0}({1})", this.SessionManager.CurrentSession.locale, this.SessionManager.CurrentSession.messageLocale);
				}
				return "";
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="url">サーバ URL</param>
		/// <param name="user">ユーザ名</param>
		/// <param name="pass">パスワード</param>
		private Connection(Uri url, string user, string pass, int timeout)
		{
			// The constructor only stores the arguments and touches no network, so a freshly built
			// instance reports IsExpired as true until Connect succeeds.
			this.url = url;
			this.user = user;
			this.pass = pass;
            this.timeout = timeout;
		}

		/// <summary>
		/// コネクションを確立する
		/// </summary>
		private void Connect()
		{
			// The callback is assigned on the process-wide ServicePointManager, so it applies to
			// every HTTPS request in the application domain, not only this connection, and it is
			// what fills ThumbprintRepos for the Thumbprint property.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CertificationValidation);
			SdkUtils.SetConnectionLimit(this.url);

			// The fixed ServiceInstance reference is the entry point of the Vim API; the same
			// reference is later wrapped into _srvInst.
			ManagedObjectReference svcRef = new ManagedObjectReference();
			svcRef.type = "ServiceInstance";
			svcRef.Value = "ServiceInstance";

			// Calling Connect on an instance that already has a service first logs that session
			// out and, because Disconnect removes the url and user key, also drops it from the
			// pool.
			if (_service != null)
			{
				Disconnect();
			}

			_service = new VimService();
			_service.Url = this.url.ToString();
			// A fresh cookie container per service holds the session cookie set by Login, which
			// the later calls on this VimService need in order to be treated as logged in.
			_service.CookieContainer = new CookieContainer();
            // Timeout is given in seconds: 30 becomes 30000 ms, any negative value becomes -1 (no
            // limit), and 0 leaves the proxy's default timeout untouched.
            if (this.timeout > 0)
            {
                _service.Timeout = this.timeout * 1000;
            }
            else if (this.timeout < 0)
            {
                _service.Timeout = -1;
            }

            try
            {
                // The static lockApi serializes RetrieveServiceContent across all Connection
                // instances, so only one such call runs at a time in the process.
                lock (lockApi)
                {
                    _sic = _service.RetrieveServiceContent(svcRef);
                }
                Verbose.Log("RetrieveServiceContent() is OK.");
			}
			catch (Exception ex)
			{
				// Any failure here, including network or TLS errors, surfaces as a
				// ConnectionException carrying only the message text, not the original exception.
				throw new ConnectionException(Trace.Log(ex.Message));
			}

			// The version and build are logged before validation, so a rejected server still
			// leaves its version in the log.
			string apiVersion = _sic.about.version;
			Info.Log(this.url.Host + " : version=" + apiVersion);
			Info.Log("build : " + _sic.about.build);
			// Rejects the server before any login is attempted; see ValidateManagerVersion for
			// which apiType and version pass.
			if (this.ValidateManagerVersion(_sic.about) == false)
			{
				//Exception here, stop connect.
				string sss = "Cannot support the " + _sic.about.fullName;
				throw new ConnectionException(Trace.Log(sss));
			}

			// Login only happens when the server reports a session manager; otherwise Connect goes
			// on without a session and SessionManager stays null.
			if (_sic.sessionManager != null)
			{
				this.SessionManager = new SessionManager(this, _sic.sessionManager);
				try
				{
					_service.Login(_sic.sessionManager, this.user, this.pass, null);
					this.SessionManager.RefreshCurrentSession();
				}
				catch (SoapException ex)
				{
					try
					{
						// ThrowException turns the SOAP fault message into a typed exception. An
						// invalid-login one reaches the caller unchanged, and every other type is
						// wrapped in a ConnectionException with the SOAP message. Exceptions
						// thrown inside these catch blocks are not caught by the sibling catch
						// below.
						VmwareSdkException.ThrowException(ex.Message, ex);
					}
					catch (VMwareInvalidLoginException)
					{
						throw;
					}
					catch (Exception ex2)
					{
						throw new ConnectionException(ex.Message, ex2);
					}
				}
				catch (Exception ex)
				{
					throw new ConnectionException(Trace.Log(ex.Message));
				}
			}

			// Only reached when version check and login succeeded, so _srvInst stays null after
			// any failure above.
			_srvInst = new ServiceInstance(this, svcRef);
		}

        /// <summary>
        ///  サーバーに接続（ログイン）し Connection を返す。
        /// </summary>
        /// <param name="url">サーバー url</param>
        /// <param name="user">ユーザ</param>
        /// <param name="pass">パスワード</param>
        /// <param name="timeout">タイムアウト秒</param>
        /// <returns>Connection</returns>
        public static Connection GetUnmanagedConnection(Uri url, string user, string pass, int timeout)
        {
            // Unmanaged connections are never added to the pool, so the caller owns the session
            // and must log it out itself; RetrieveProperties uses this for its retry login.
            Connection conn = new Connection(url, user, pass, timeout);
            conn.Connect();

            return conn;
        }

        /// <summary>
        ///  サーバーに接続（ログイン）し Connection を返す。
        /// </summary>
        /// <param name="url">サーバー url</param>
        /// <param name="user">ユーザ</param>
        /// <param name="pass">パスワード</param>
        /// <returns>Connection</returns>
        public static Connection GetUnmanagedConnection(Uri url, string user, string pass)
        {
            // A VimServiceTimeout setting of 0, the fallback here, keeps the proxy's default
            // timeout as described in Connect.
            int timeout = RegistryUtility.TryGetDword("VimServiceTimeout", 0);
            return GetUnmanagedConnection(url, user, pass, timeout);
        }

        /// <summary>
        /// Null until the certificate callback has recorded a thumbprint under this connection's
        /// URL string.
        /// </summary>
        internal string Thumbprint { get { return ConvertThumbprintFormat(); } }

        /// <summary>
        /// 登録済みのthumbprintをコロン区切り形式に変換する
        /// </summary>
        /// <returns></returns>
        private string ConvertThumbprintFormat()
        {
            try
            {
                // The lookup key is this.Url.ToString(), while CertificationValidation stores
                // under the request URI string, so a thumbprint is only found when the two strings
                // match exactly.
                if (ThumbprintRepos.ContainsKey(this.Url.ToString()) == false)
                {
                    return null;
                }
                string value = ThumbprintRepos[this.Url.ToString()];
                // X509Certificate2.Thumbprint is a 40-character SHA-1 hex string; any other length
                // returns null rather than a partly formatted value.
                if (value == null || value.Length != 40)
                {
                    return null;
                }
                // Splits the hex into 20 two-character pairs joined by colons through
                // ThumbprintFormat, so AB12CD... becomes AB:12:CD:..., with letter case kept as
                // stored.
                return string.Format(ThumbprintFormat
                   , value.Substring(0, 2), value.Substring(2, 2), value.Substring(4, 2), value.Substring(6, 2)
                   , value.Substring(8, 2), value.Substring(10, 2), value.Substring(12, 2), value.Substring(14, 2)
                   , value.Substring(16, 2), value.Substring(18, 2), value.Substring(20, 2), value.Substring(22, 2)
                   , value.Substring(24, 2), value.Substring(26, 2), value.Substring(28, 2), value.Substring(30, 2)
                   , value.Substring(32, 2), value.Substring(34, 2), value.Substring(36, 2), value.Substring(38, 2));
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the method then falls through to return null.
                Trace.Log(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// lockCallbackとthumbprintを登録する。(要排他制御)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="cert"></param>
        /// <param name="chain"></param>
        /// <param name="spe"></param>
        /// <returns></returns>
        private static bool CertificationValidation(object sender, X509Certificate cert
            , X509Chain chain, SslPolicyErrors spe)
        {
            // The static lock guards writes to ThumbprintRepos, since the callback can run on
            // several request threads at once; the latest certificate seen for a URI overwrites
            // any earlier entry.
            lock (lockCallback)
            {
                try
                {
                    HttpWebRequest httpWebReq = sender as HttpWebRequest;
                    X509Certificate2 certificate = cert as X509Certificate2;
                    // Senders that are not HttpWebRequest, or certificates that are not
                    // X509Certificate2, are skipped without recording anything.
                    if (httpWebReq != null && httpWebReq.RequestUri != null && certificate != null)
                    {
                        ThumbprintRepos[httpWebReq.RequestUri.ToString()] = certificate.Thumbprint;
                    }
                }
                catch (Exception ex)
                {
                    Trace.Log(ex.Message);
                }
                return true;
            }
        }

        /// <summary>
		/// すこしだけ軽い処理（RetrieveProperties()）で接続状態を確認する。
		/// </summary>
		public void HealthCheck()
		{
			Verbose.Log("called");
			try
			{
				// A single-property read on the root folder goes through RetrieveProperties and
				// its VimService getter, so a passing check also refreshes LastUsed.
				string[] pset = new string[] { Folder.PROP_ChildEntity };
				ObjectContent[] retoc = RetrieveProperties(this._sic.rootFolder, pset);
				// An empty result or a non-null missingSet both count as failure; only the first
				// missing property's fault type name is logged.
				if (retoc.Length == 0)
				{
					throw new OperationInternalException("ObjectContents is empty");
				}
				if (retoc[0].missingSet != null)
				{
					if (retoc[0].missingSet.Length > 0 && retoc[0].missingSet[0].fault != null && retoc[0].missingSet[0].fault.fault != null)
					{
						Trace.Log("An error occurred : " + ( retoc[0].missingSet[0].fault.fault).GetType().Name);
					}
					throw new OperationInternalException("MissingSet property is not empty");
				}
			}
			catch (Exception)
			{
				// Every failure, including the two above and any exception from
				// RetrieveProperties, is replaced by one ConnectionException with a fixed message,
				// and the original exception is not kept as inner exception.
				string message = "HealthCheck failed";
				Trace.Log(message);

				throw new ConnectionException(message);
			}
			Verbose.Log("OK.");
		}

		/// <summary>
		/// コネクションプールのキーを作成する。
		/// </summary>
		/// <param name="url">サーバー url</param>
		/// <param name="user">ユーザ</param>
		/// <returns>キー</returns>
		private static string ConnectionPoolKey(Uri url, string user)
		{
			// The user name goes into the URL's user-info part, so the same server with two users
			// gives two pool keys; the password is not part of the key.
			UriBuilder builder = new UriBuilder(url);
			builder.UserName = user;
			return builder.ToString();
		}

		/// <summary>
		/// ログ出力用の接続先表記（user@host）を返す。
		/// </summary>
		/// <param name="url">サーバー url</param>
		/// <param name="user">ユーザ</param>
		/// <returns>接続先表記</returns>
		internal static string At(Uri url, string user)
		{
			// Only the host is used, so scheme, port and path are dropped: user admin with a URL
			// whose host is vc1 gives admin@vc1.
			return user + "@" + url.Host;
		}

		public override string ToString()
		{
			return At(url, user);
		}

		/// <summary>
		/// サーバーに接続（ログイン）し Connection を取得する。
		/// コネクションは Connection Pool に格納し同じ引数では再接続を行わない。
		/// 使用後は Connection.Release() でプールから削除すること。
		/// </summary>
		/// <param name="url">サーバー url</param>
		/// <param name="user">ユーザ</param>
		/// <param name="pass">パスワード</param>
        /// <param name="timeout">タイムアウト秒</param>
		/// <returns>Connection</returns>
        public static Connection Get(Uri url, string user, string pass, int timeout)
        {
			// This is the same key Release and Disconnect compute, so all three agree on which
			// pool entry belongs to a url and user pair.
			string poolKey = ConnectionPoolKey(url, user);
			Verbose.Log("called : " + At(url, user));

			// A pooled hit has already passed the deadline check and HealthCheck inside
			// GetFromPool, so it is returned at once with only version logging.
			Connection conn = GetFromPool(poolKey);
			if (conn != null)
			{
				AboutInfo about = conn._sic.about;
				Verbose.Log(conn.url.Host + " : version=" + about.version);
				Verbose.Log("build : " + about.build);
				return conn;
			}
			// The timeout passed here only affects a new connection; a pooled one keeps the
			// timeout it was created with.
			conn = new Connection(url, user, pass, timeout);
			Info.Log("connecting : " + At(url, user));
			try
			{
				// Connect failures are logged and rethrown unchanged, and nothing is pooled.
				conn.Connect();
			}
			catch (Exception)
			{
				Trace.Log("failed to connect : " + At(url, user));
				throw;
			}

			// HealthCheck runs before pooling, so a connection that logged in but cannot read the
			// root folder throws ConnectionException and never enters the pool.
			conn.HealthCheck();
			Info.Log("connected   : " + At(url, user));
			Info.Log(string.Format("server info : {0} {1}", conn.ServerLocale, conn.ServerLoginTime));
			// If another thread pooled the same key in the meantime, the existing entry is kept
			// and this instance is still returned, but unpooled.
			AddConnectionToPool(poolKey, conn);
			return conn;
		}

        private static Connection GetConnectionFromPool(string key)
        {
            // Holds lockObj for the whole check, so the deadline test and any Disconnect it
            // triggers cannot interleave with Add, Remove or DisconnectAll.
            lock (lockObj)
            {
                if (Pool.ContainsKey(key))
                {
                    Connection conn = Pool[key];

                    //--- verify deadline
                    int deadline = RegistryUtility.TryGetDword("ReusableDeadline", 1200);
                    // The deadline setting is in seconds with a fallback of 1200: a connection
                    // last used at 10:00 stays reusable until 10:20 and is logged out on the first
                    // lookup after that.
                    DateTime deadlineTime = conn.LastUsed.AddSeconds(deadline);

                    Trace.Log("deadline = " + deadlineTime);
                    if (DateTime.Now.CompareTo(deadlineTime) > 0)
                    {
                        Trace.Log("deadline expired. connection isn't resusable.");
                        // Disconnect takes lockObj again on the same thread, which Monitor allows,
                        // and removes the key from Pool before null is returned.
                        conn.Disconnect();
                        return null;
                    }
                    return conn;
                }
            }
            return null;
        }
        private static void AddConnectionToPool(string key, Connection conn)
        {
            lock (lockObj)
            {
                // Duplicate keys are never replaced; only the counter and a log line record them.
                if (Pool.ContainsKey(key) == false)
                {
                    Pool.Add(key, conn);
                }
                else
                {
                    UnmanagedConnection++;
                    Verbose.Log("Already Registered : " + UnmanagedConnection);
                }
            }
        }

        private static void RemoveConnectionFromPool(string key)
        {
            lock (lockObj)
            {
                // Removing a missing key does nothing; a present entry is removed without logging
                // its session out, so whoever holds the instance can keep using it.
                if (Pool.ContainsKey(key))
                {
                    IndependedConnection++;
                    Verbose.Log("Removed Connection count : " + IndependedConnection);
                    Pool.Remove(key);
                }
            }
        }

        /// <summary>
        /// コネクションプールからの取得（再接続）処理を行う。(要排他制御)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static Connection GetFromPool(string key)
        {
            // This first ContainsKey check runs outside lockObj; the locked re-check and deadline
            // test happen in GetConnectionFromPool.
            if (Pool.ContainsKey(key))
            {
                Connection conn = GetConnectionFromPool(key);
                // Null here makes Get build a new connection; a deadline-expired entry has already
                // been logged out and removed from Pool by this point.
                if (conn == null || conn.IsExpired)
                {
                    return null;
                }

                Verbose.Log("found in pool");
                try
                {
                    // A failed HealthCheck drops the entry from the pool without logging it out
                    // and returns null, so Get reconnects.
                    conn.HealthCheck();
                    return conn;
                }
                catch (Exception)
                {
                    RemoveConnectionFromPool(key);
                    Verbose.Log("reconnect needed.");
                }
            }
            return null;
        }

		/// <summary>
		/// 自分をコネクションプールから削除する
		/// </summary>
		public void Release()
		{
			// Only the pool entry goes; the session stays logged in and the instance keeps working
			// for whoever holds it.
			string key = ConnectionPoolKey(url, user);
			Verbose.Log("called : " + At(url, user));
            RemoveConnectionFromPool(key);
		}

		/// <summary>
		/// サーバーからの切断（ログアウト）を行い、
		/// 自分をコネクションプールから削除する
		/// <see cref="Resumeできない場合は（Connection Poolから削除）"/>
        /// ユーザを指定して特定のコネクションを削除したい場合はConnection.Release()を利用する。
		/// </summary>
		public void Disconnect()
		{
            // Takes lockObj so teardown and pool removal happen together; a second call finds
            // _service null and does nothing.
            lock (lockObj)
            {
                string key = ConnectionPoolKey(url, user);
                Verbose.Log("called : " + At(url, user));
                if (_service != null)
                {
                    try
                    {
                        Info.Log("disconnecing : " + At(url, user));
                        // Logout failures are only logged, so the service is still disposed and
                        // the fields cleared when the server is unreachable.
                        _service.Logout(_sic.sessionManager);
                        Info.Log("disconnected : " + At(url, user));
                    }
                    catch (Exception ex)
                    {
                        Info.Log("failed to disconnect : " + ex.Message);
                    }
                    _service.Dispose();
                    _service = null;
                    // Clearing _sic makes IsExpired true, which GetFromPool, IsHostAgentType and
                    // IsVirtualCenterType test.
                    _sic = null;
                    _srvInst = null;
                    SessionManager = null;

                    // Removes by key, so whatever entry holds this url and user pair is dropped,
                    // bypassing RemoveConnectionFromPool and its counter.
                    Pool.Remove(key);
                }
            }
		}

		/// <summary>
		/// コネクション プール内の全てのコネクションから切断する。
		/// </summary>
		public static void DisconnectAll()
		{
            lock (lockObj)
            {
                // Values are copied first because each Disconnect removes its key from Pool, and
                // changing a Dictionary while enumerating it throws InvalidOperationException.
                List<Connection> list = new List<Connection>();
                foreach (Connection conn in Pool.Values)
                {
                    list.Add(conn);
                }
                foreach (Connection conn in list)
                {
                    conn.Disconnect();
                }
            }
		}

		/// <summary>
		/// </summary>
		/// <param name="pfSpecs"></param>
		/// <returns></returns>
		internal ObjectContent[] RetrieveProperties(PropertyFilterSpec[] pfSpecs)
		{
			ObjectContent[] retoc = null;
			try
			{
                //--- RetrieveProperties()がDisconnect時に使われることがあるので
                if (_service == null || _sic == null)
                {
                    // This exception is thrown inside the try, so the general handler below
                    // catches it and a disconnected instance still gets its answer from the retry
                    // login instead of an error.
                    throw new OperationException("Connection already disconnected.");
                }
				// Going through the VimService property rather than _service stamps LastUsed,
				// keeping a pooled connection within its reuse deadline.
				retoc = VimService.RetrieveProperties(_sic.propertyCollector, pfSpecs);
			}
			catch (System.Threading.ThreadAbortException)
			{
				// .NET ではなるべくハンドルしないことが望ましいらしいので、
				// そこはそのまま再スローして、他のハンドルしていた場合はリトライして、
				// それでもダメだったら異常処理。
				throw;
			}
			catch (Exception ex)
			{
				// The retry logs in through GetUnmanagedConnection with the configured timeout,
				// outside the pool, and its result replaces retoc; a second failure becomes an
				// OperationException wrapping that second exception.
				Trace.Log(ex.Message);
				// VCサーバーの接続が20分程度続くと、以降の通信で例外が発生する事象があるため
				// 再度接続を行い、2回目に通信に失敗したら例外を発生させる。
				Connection newConn = null;
				try
				{
					Trace.Log("Retry RetrieveProperties().");
					newConn = GetUnmanagedConnection(url, user, pass);
					retoc = newConn.VimService.RetrieveProperties(newConn.ServiceContent.propertyCollector, pfSpecs);
				}
				catch (Exception ex2)
				{
					Trace.Log(ex2.Message);
					throw new OperationException("RetrieveProperties() failed", ex2);
				}
				finally
				{
					// The retry session is logged out and disposed whether or not its query
					// worked; the empty catch swallows any error here, including a null newConn
					// when GetUnmanagedConnection itself threw.
					try
					{
						newConn.VimService.Logout(newConn.ServiceContent.sessionManager);
						newConn.VimService.Dispose();
					}
					catch
					{
					}
				}
			}
			// A null result from the service becomes an empty array, so every non-throwing path
			// returns an array.
			if (retoc == null)
			{
				return new ObjectContent[0];
			}
			return retoc;
		}

		internal ObjectContent[] RetrieveProperties(PropertySpec[] pSpecs, ObjectSpec[] oSpecs)
		{
			// Wraps the property and object specs into one filter spec, the shape the core
			// overload sends.
			PropertyFilterSpec pfSpec = new PropertyFilterSpec();
			pfSpec.propSet = pSpecs;
			pfSpec.objectSet = oSpecs;

			return RetrieveProperties(new PropertyFilterSpec[] { pfSpec });
		}

		internal ObjectContent[] RetrieveProperties(PropertySpec pSpec, ObjectSpec oSpec)
		{
			PropertySpec[] pSpecs = new PropertySpec[] { pSpec };

			return RetrieveProperties(pSpecs, new ObjectSpec[] { oSpec });
		}

		internal ObjectContent[] RetrieveProperties(ManagedObjectReference mor, string[] properties)
		{
			PropertySpec pSpec = new PropertySpec();
			// all = false limits the result to the listed property paths, on an object of the
			// reference's own type.
			pSpec.all = false;
			pSpec.type = mor.type;
			pSpec.pathSet = properties;

			ObjectSpec oSpec = new ObjectSpec();
			oSpec.obj = mor;

			return RetrieveProperties(pSpec, oSpec);
		}

		/// <summary>
		/// 指定したタイプの、オブジェクトを取得する。
		/// </summary>
		/// <param name="type">Class XYZ.CLASS</param>
		/// <param name="folder">Datacenterが必要とするFolder名を指定する。</param>
		/// <param name="properties">PathSet</param>
		/// <returns></returns>
		private ObjectContent[] RetrieveFromRoot(string type, string folder, string[] properties)
		{
			// The PropertySpec filters on the requested type, so folders and datacenters are
			// walked but only objects of that type return properties.
			PropertySpec pSpec = new PropertySpec();
			pSpec.all = false;
			pSpec.type = type;
			pSpec.pathSet = properties;

			ObjectSpec oSpec = new ObjectSpec();
			oSpec.obj = RootFolder;
			// t1 walks Folder childEntity and, through s1 which refers to it by the name
			// skipFolders, repeats itself on every nested folder; the two names must match for the
			// recursion to resolve.
			TraversalSpec t1 = new TraversalSpec();
			t1.name = "skipFolders";
			t1.type = Folder.CLASS;
			t1.skip = false;
			// The generated SOAP proxy only serializes skip when skipSpecified is true; with skip
			// false the visited objects are also checked against the PropertySpec.
			t1.skipSpecified = true;
			t1.path = Folder.PROP_ChildEntity;

			SelectionSpec s1 = new SelectionSpec();
			s1.name = "skipFolders";

			// Datacenters sit directly in the folder tree, so folder recursion alone reaches them
			// and the folder argument is not read.
			if (type == Datacenter.CLASS)
			{
				t1.selectSet = new SelectionSpec[] { s1 };
			}
			else if (type == HostSystem.CLASS || type == ResourcePool.CLASS)
			{
				// For HostSystem and ResourcePool, t3 follows the datacenter property named by
				// folder into that folder tree, and t2 adds a hop from each ComputeResource to its
				// host list.
				TraversalSpec t2 = new TraversalSpec();
				t2.name = "skipComputeResource";
				t2.type = ComputeResource.CLASS;
				t2.skip = false;
				t2.skipSpecified = true;
				t2.path = ComputeResourceBase.PROP_Host;

				TraversalSpec t3 = new TraversalSpec();
				t3.type = Datacenter.CLASS;
				t3.skip = false;
				t3.skipSpecified = true;
				t3.path = folder;
				t3.selectSet = new SelectionSpec[] { s1 };

				t1.selectSet = new SelectionSpec[] { s1, t3, t2 };
			}
			else
			{
				// Other types need one extra hop: from each Datacenter along the property named by
				// folder, then back into folder recursion through s1.
				TraversalSpec t2 = new TraversalSpec();
				t2.type = Datacenter.CLASS;
				t2.skip = false;
				t2.skipSpecified = true;
				t2.path = folder;
				t2.selectSet = new SelectionSpec[] { s1 };

				t1.selectSet = new SelectionSpec[] { s1, t2 };
			}

			// Example for RetrieveVirtualMachine: root folder, its children and nested folders,
			// each datacenter's property named by Datacenter.PROP_VmFolder, then that folder's
			// children recursively; every VirtualMachine met on the way returns the requested
			// properties.
			oSpec.selectSet = new SelectionSpec[] { t1 };

			return RetrieveProperties(pSpec, oSpec);
		}

		/// <summary>
		/// サーバーから全てのデータセンターの情報を取得する。
		/// Datacenterクラスから使用すること。
		/// </summary>
		/// <param name="properties"></param>
		/// <returns></returns>
		internal ObjectContent[] RetrieveDatacenter(string[] properties)
		{
			// A null folder is accepted here because the Datacenter branch of RetrieveFromRoot
			// never reads it.
			return RetrieveFromRoot(Datacenter.CLASS, null, properties);
		}

        /// <summary>
        /// サーバーから全てのコンピュートリソースの情報を取得する。
        /// ComputeResoruceクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveComputeResource(string[] properties)
        {
            // Compute resources take the general branch, leaving each datacenter through its host
            // folder property.
            return RetrieveFromRoot(ComputeResource.CLASS, Datacenter.PROP_HostFolder, properties);
        }

        /// <summary>
        /// サーバーから全てのクラスタ用コンピュートリソースの情報を取得する。
        /// ClusterComputeResoruceクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveClusterComputeResource(string[] properties)
        {
            return RetrieveFromRoot(ClusterComputeResource.CLASS, Datacenter.PROP_HostFolder, properties);
		}
		
        /// <summary>
        /// サーバーから全てのホストの情報を取得する。
        /// HostSystemクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveHostSystem(string[] properties)
        {
            // Takes the HostSystem branch, so hosts are reached through each ComputeResource's
            // host list inside the host folder tree.
            return RetrieveFromRoot(HostSystem.CLASS, Datacenter.PROP_HostFolder, properties);
        }

        /// <summary>
        /// サーバーから全ての仮想マシンの情報を取得する。
        /// VirtualMachineクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveVirtualMachine(string[] properties)
        {
            return RetrieveFromRoot(VirtualMachine.CLASS, Datacenter.PROP_VmFolder, properties);
        }

        /// <summary>
        /// サーバーから全てのネットワークの情報を取得する。
        /// DistributedVirtualSwitchクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveDistributedVirtualSwitch(string[] properties)
        {
            return RetrieveFromRoot(DistributedVirtualSwitch.CLASS, Datacenter.PROP_NetworkFolder, properties);
        }

		/// <summary>
		/// サーバーから全てのネットワークの情報を取得する。
		/// VmwareDistributedVirtualSwitchクラスから使用すること。
		/// </summary>
		/// <param name="properties"></param>
		/// <returns></returns>
		internal ObjectContent[] RetrieveVMwareDistributedVirtualSwitch(string[] properties)
		{
			return RetrieveFromRoot(VmwareDistributedVirtualSwitch.CLASS, Datacenter.PROP_NetworkFolder, properties);
		}

        /// <summary>
        /// サーバーから全てのネットワークの情報を取得する。
        /// Networkクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveNetwork(string[] properties)
        {
            return RetrieveFromRoot(Network.CLASS, Datacenter.PROP_NetworkFolder, properties);
        }

        /// <summary>
        /// サーバーから全てのネットワークの情報を取得する。
        /// DistributedVirtualPortgroupクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveDistributedVirtualPortgroup(string[] properties)
        {
            return RetrieveFromRoot(DistributedVirtualPortgroup.CLASS, Datacenter.PROP_NetworkFolder, properties);
        }
        
        /// <summary>
        /// サーバーから全てのデータストアの情報を取得する。
        /// Datastoreクラスから使用すること。
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal ObjectContent[] RetrieveDatastore(string[] properties)
        {
            // Datastores use Datacenter.PROP_Datastores as the hop out of each datacenter.
            return RetrieveFromRoot(Datastore.CLASS, Datacenter.PROP_Datastores, properties);
        }

		/// <summary>
		/// 接続先に認証できるかを確認する。
		/// </summary>
		/// <param name="url">url</param>
		/// <param name="user">ユーザ名</param>
		/// <param name="pass">パスワード</param>
		internal static void CheckConnectivity(Uri url, string user, string pass)
		{
			// A timeout of 0 keeps the proxy default and the instance is never pooled; any Connect
			// failure, not only bad credentials, is reported as Resource.InvalidAccount with the
			// cause as inner exception.
			Connection conn = new Connection(url, user, pass, 0);
			try
			{
				conn.Connect();
			}
			catch (Exception ex)
			{
				throw new ConnectionException(Resource.InvalidAccount, ex);
			}
			try
			{
				// The check session is logged out right away; a logout failure is only logged, so
				// connectivity still counts as confirmed.
				conn.VimService.Logout(conn.ServiceContent.sessionManager);
			}
			catch (Exception ex)
			{
				Trace.Log("Logout failure : " + ex.Message);
			}
		}

		/// <summary>
		/// VirtualCenter passes when its version is at least the Vc20Version setting, fallback
		/// 2.0.0, since CompareVersion gives 0 or -1 for equal or higher; every HostAgent version
		/// passes; any other apiType, or VirtualCenter below the threshold, returns false.
		/// </summary>
		private bool ValidateManagerVersion(AboutInfo about)
        {
            string apiVer = about.version;
            string apiType = about.apiType;
            if (apiType == "VirtualCenter")
            {
                //--- VCはV2.0サポート
                string vc20 = TryGetVcVersion20("2.0.0");
                if (CompareVersion(apiVer, vc20) <= 0)
				{
					return true;
				}
            }
			if (apiType == "HostAgent")
            {
                //--- ESXはV3.0サポート(esx30, esx35, esx40)
                string esx30 = TryGetEsxVersion30("3.0.0");
                if (CompareVersion(apiVer, esx30) > 0)
                {
					return true;
                }
				return true;
            }
			return false;
		}

        /// <summary>
        /// True when the server is below the threshold for its type: VirtualCenter under
        /// Vc25Version (2.5.0) or HostAgent under Esx35Version (3.5.0). Example: HostAgent 3.0.0
        /// against 3.5.0 gives CompareVersion 1, so true; exactly 3.5.0 gives 0, so false.
        /// </summary>
        internal bool ValidateManagerVersion25Under(AboutInfo about)
        {
            string apiVer = about.version;
            string apiType = about.apiType;
            if (apiType == "VirtualCenter")
            {
                //--- VCはV2.5以上のみサポート
                string vc25 = TryGetVcVersion25("2.5.0");
                if (CompareVersion(apiVer, vc25) > 0)
                {
                    return true;
                }
            }
            if (apiType == "HostAgent")
            {
                //--- ESXはV3.5以上のみサポート
                string esx35 = TryGetEsxVersion35("3.5.0");
                if (CompareVersion(apiVer, esx35) > 0)
                {
                    return true;
                }
            }
            return false;
		}

		/// <summary>
		/// Same below-threshold test with Vc40Version and Esx40Version, both falling back to 4.0.0;
		/// any other apiType returns false.
		/// </summary>
		internal bool ValidateManagerVersion40Under(AboutInfo about)
		{
            string apiVer = about.version;
            string apiType = about.apiType;
			if (apiType == "VirtualCenter")
			{
                //--- VC
                string vc40 = TryGetVcVersion40("4.0.0");
                if (CompareVersion(apiVer, vc40) > 0)
				{
					return true;
				}
			}
			if (apiType == "HostAgent")
			{
                //--- ESX
                string esx40 = TryGetEsxVersion40("4.0.0");
                if (CompareVersion(apiVer, esx40) > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same test against 5.0.0 for both types: HostAgent 4.1.0 returns true, 5.0.0 or later
		/// returns false.
		/// </summary>
		internal bool ValidateManagerVersion50Under(AboutInfo about)
		{
            string apiVer = about.version;
            string apiType = about.apiType;
            if (apiType == "VirtualCenter")
            {
                //--- VC
                string vc50 = TryGetVcVersion50("5.0.0");
                if (CompareVersion(apiVer, vc50) > 0)
                {
                    return true;
                }
            }
            if (apiType == "HostAgent")
            {
                //--- ESX
                string esx50 = TryGetEsxVersion50("5.0.0");
                if (CompareVersion(apiVer, esx50) > 0)
                {
                    return true;
                }
            }
			return false;
        }

        /// <summary>
        /// Same test against the 5.1 thresholds, so a 5.0.0 server of either type returns true.
        /// </summary>
        internal bool ValidateManagerVersion51Under(AboutInfo about)
        {
            string apiVer = about.version;
            string apiType = about.apiType;
            if (apiType == "VirtualCenter")
            {
                //--- VC
                string vc51 = TryGetVcVersion51("5.1.0");
                if (CompareVersion(apiVer, vc51) > 0)
                {
                    return true;
                }
            }
            if (apiType == "HostAgent")
            {
                //--- ESX
                string esx51 = TryGetEsxVersion51("5.1.0");
                if (CompareVersion(apiVer, esx51) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test against the 5.5 thresholds; a server at exactly 5.5.0 returns false because
        /// equality yields 0.
        /// </summary>
        internal bool ValidateManagerVersion55Under(AboutInfo about)
        {
            string apiVer = about.version;
            string apiType = about.apiType;
            if (apiType == "VirtualCenter")
            {
                //--- VC
                string vc55 = TryGetVcVersion55("5.5.0");
                if (CompareVersion(apiVer, vc55) > 0)
                {
                    return true;
                }
            }
            if (apiType == "HostAgent")
            {
                //--- ESX
                string esx55 = TryGetEsxVersion55("5.5.0");
                if (CompareVersion(apiVer, esx55) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test against the 6.0 thresholds; 5.5.0 returns true, 6.0.0 and later return false.
        /// </summary>
        internal bool ValidateManagerVersion60Under(AboutInfo about)
        {
            string apiVer = about.version;
            string apiType = about.apiType;
            if (apiType == "VirtualCenter")
            {
                //--- VC
                string vc60 = TryGetVcVersion60("6.0.0");
                if (CompareVersion(apiVer, vc60) > 0)
                {
                    return true;
                }
            }
            if (apiType == "HostAgent")
            {
                //--- ESX
                string esx60 = TryGetEsxVersion60("6.0.0");
                if (CompareVersion(apiVer, esx60) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool IsHostAgentType
        {
            get
            {
                // An expired connection has no service content, so both type checks answer false
                // instead of reading it.
                if (IsExpired)
                {
                    return false;
                }

                var apiType = ServiceContent.about.apiType;
                return apiType == "HostAgent";
            }
        }

        internal bool IsVirtualCenterType
        {
            get
            {
                if (IsExpired)
                {
                    return false;
                }

                var apiType = ServiceContent.about.apiType;
                return apiType == "VirtualCenter";
            }
        }

        /// <summary>
        /// The sign is reversed from the usual comparer: -1 means ver1 is higher, 1 means ver1 is
        /// lower, 0 means equal. Example: 5.5.0 against 5.1.0 has equal majors and 5 above 1, so
        /// -1; 4.1.0 against 5.0.0 matches no clause, so 1.
        /// </summary>
        private int CompareVersion(string ver1, string ver2)
        {
            int v1_1 = 0;
            int v1_2 = 0;
            int v1_3 = 0;
            // Both strings go through RegistryUtility.TryGetVersion into three integers that start
            // at 0; how partial strings parse depends on that helper.
            RegistryUtility.TryGetVersion(ver1, out v1_1, out v1_2, out v1_3);

            int v2_1 = 0;
            int v2_2 = 0;
            int v2_3 = 0;
            RegistryUtility.TryGetVersion(ver2, out v2_1, out v2_2, out v2_3);

            if (v1_1 == v2_1 && v1_2 == v2_2 && v1_3 == v2_3)
            {
                return 0;
            }

            // The >= on the third part is only reached after the equality test above, so it acts
            // as a strict greater-than here.
            if (v1_1 > v2_1 ||
                (v1_1 == v2_1 && v1_2 > v2_2) ||
                (v1_1 == v2_1 && v1_2 == v2_2 && v1_3 >= v2_3))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

		/// <summary>
		/// Each TryGet*Version helper returns the setting of that name from
		/// RegistryUtility.TryGetRegistryValue, with the argument given as the default value.
		/// </summary>
		private string TryGetVcVersion20(string value)
		{
			return RegistryUtility.TryGetRegistryValue("Vc20Version", value);
		}
		
        private string TryGetVcVersion25(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Vc25Version", value);
        }
	
		private string TryGetVcVersion40(string value)
		{
			return RegistryUtility.TryGetRegistryValue("Vc40Version", value);
		}
		
        private string TryGetVcVersion50(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Vc50Version", value);
        }

        private string TryGetVcVersion51(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Vc51Version", value);
        }

        private string TryGetVcVersion55(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Vc55Version", value);
        }

        private string TryGetVcVersion60(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Vc60Version", value);
        }

		private string TryGetEsxVersion30(string value)
		{
			return RegistryUtility.TryGetRegistryValue("Esx30Version", value);
		}

        private string TryGetEsxVersion35(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Esx35Version", value);
        }

		private string TryGetEsxVersion40(string value)
		{
			return RegistryUtility.TryGetRegistryValue("Esx40Version", value);
		}

        private string TryGetEsxVersion50(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Esx50Version", value);
        }

        private string TryGetEsxVersion51(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Esx51Version", value);
        }

        private string TryGetEsxVersion55(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Esx55Version", value);
        }

        private string TryGetEsxVersion60(string value)
        {
            return RegistryUtility.TryGetRegistryValue("Esx60Version", value);
        }

		/// <summary>
		/// These properties map the level names used in this file onto VMwareLogger: Trace is
		/// Trace3, Sdk is Trace4 and Verbose is Trace5.
		/// </summary>
		internal static LoggerAdapter Error
		{
			get
			{
				return VMwareLogger.Error;
			}
		}

		internal static LoggerAdapter Warning
		{
			get
			{
				return VMwareLogger.Warning;
			}
		}

		internal static LoggerAdapter Info
		{
			get
			{
				return VMwareLogger.Info;
			}
		}

		internal static LoggerAdapter Trace
		{
			get
			{
				return VMwareLogger.Trace3;
			}
		}

		internal static LoggerAdapter Sdk
		{
			get
			{
				return VMwareLogger.Trace4;
			}
		}

		internal static LoggerAdapter Verbose
		{
			get
			{
				return VMwareLogger.Trace5;
			}
		}


		/// <summary>
		/// Each Create* pair wraps either a bare reference or a retrieved ObjectContent in the
		/// matching wrapper type bound to this connection; nothing is fetched from the server here.
		/// </summary>
		internal Task CreateTask(ManagedObjectReference mor)
		{
			return new Task(this, mor);
		}

		internal Task CreateTask(ObjectContent oc)
		{
			return new Task(this, oc);
		}

		internal Folder CreateFolder(ManagedObjectReference mor)
		{
			return new Folder(this, mor);
		}

		internal Folder CreateFolder(ObjectContent oc)
		{
			return new Folder(this, oc);
		}

		internal Datacenter CreateDatacenter(ManagedObjectReference mor)
		{
			return new Datacenter(this, mor);
		}

		internal Datacenter CreateDatacenter(ObjectContent oc)
		{
			return new Datacenter(this, oc);
		}

		internal Datastore CreateDatastore(ManagedObjectReference mor)
		{
			return new Datastore(this, mor);
		}

		internal Datastore CreateDatastore(ObjectContent oc)
		{
			return new Datastore(this, oc);
		}

		internal ComputeResource CreateComputeResource(ManagedObjectReference mor)
		{
			return new ComputeResource(this, mor);
		}

		internal ComputeResource CreateComputeResource(ObjectContent oc)
		{
			return new ComputeResource(this, oc);
		}

        internal ClusterComputeResource CreateClusterComputeResource(ManagedObjectReference mor)
        {
            return new ClusterComputeResource(this, mor);
        }

        internal ClusterComputeResource CreateClusterComputeResource(ObjectContent oc)
        {
            return new ClusterComputeResource(this, oc);
        }

        internal HostSystem CreateHostSystem(ManagedObjectReference mor)
		{
			return new HostSystem(this, mor);
		}

		internal HostSystem CreateHostSystem(ObjectContent oc)
		{
			return new HostSystem(this, oc);
		}

		internal VirtualMachine CreateVirtualMachine(ManagedObjectReference mor)
		{
			return new VirtualMachine(this, mor);
		}

        internal VirtualMachine CreateVirtualMachine(ObjectContent oc)
        {
            return new VirtualMachine(this, oc);
        }

		internal ResourcePool CreateResourcePool(ManagedObjectReference mor)
		{
			return new ResourcePool(this, mor);
		}

		internal ResourcePool CreateResourcePool(ObjectContent oc)
		{
			return new ResourcePool(this, oc);
		}

		internal ServiceInstance CreateServiceInstance(ManagedObjectReference mor)
		{
			return new ServiceInstance(this, mor);
		}

		internal ServiceInstance CreateServiceInstance(ObjectContent oc)
		{
			return new ServiceInstance(this, oc);
		}

		internal EnvironmentBrowser CreateEnvironmentBrowser(ManagedObjectReference mor)
		{
			return new EnvironmentBrowser(this, mor);
		}

		internal EnvironmentBrowser CreateEnvironmentBrowser(ObjectContent oc)
		{
			return new EnvironmentBrowser(this, oc);
		}

		internal HostNetworkSystem CreateHostNetworkSystem(ManagedObjectReference mor)
		{
			return new HostNetworkSystem(this, mor);
		}

		internal HostNetworkSystem CreateHostNetworkSystem(ObjectContent oc)
		{
			return new HostNetworkSystem(this, oc);
		}

		internal LicenseManager CreateLicenseManager(ManagedObjectReference mor)
		{
			return new LicenseManager(this, mor);
		}

		internal LicenseManager CreateLicenseManager(ObjectContent oc)
		{
			return new LicenseManager(this, oc);
		}

		internal HostVMotionSystem CreateHostVMotionSystem(ManagedObjectReference mor)
		{
			return new HostVMotionSystem(this, mor);
		}

		internal HostVMotionSystem CreateHostVMotionSystem(ObjectContent oc)
		{
			return new HostVMotionSystem(this, oc);
		}

		internal AuthorizationManager CreateAuthorizationManager(ManagedObjectReference mor)
		{
			return new AuthorizationManager(this, mor);
		}

		internal AuthorizationManager CreateAuthorizationManager(ObjectContent oc)
		{
			return new AuthorizationManager(this, oc);
		}

		internal VirtualMachineSnapshot CreateVirtualMachineSnapshot(ManagedObjectReference mor)
		{
			return new VirtualMachineSnapshot(this, mor);
		}

		internal VirtualMachineSnapshot CreateVirtualMachineSnapshot(ObjectContent oc)
		{
			return new VirtualMachineSnapshot(this, oc);
		}

		internal AlarmManager CreateAlarmManager(ManagedObjectReference mor)
		{
			return new AlarmManager(this, mor);
		}

		internal AlarmManager CreateAlarmManager(ObjectContent oc)
		{
			return new AlarmManager(this, oc);
		}

		internal Alarm CreateAlarm(ManagedObjectReference mor)
		{
			return new Alarm(this, mor);
		}

		internal Alarm CreateAlarm(ObjectContent oc)
		{
			return new Alarm(this, oc);
		}

		internal PerformanceManager CreatePerformanceManager(ManagedObjectReference mor)
		{
			return new PerformanceManager(this, mor);
		}

		internal PerformanceManager CreatePerformanceManager(ObjectContent oc)
		{
			return new PerformanceManager(this, oc);
		}

		internal HostDatastoreBrowser CreateHostDatastoreBrowser(ManagedObjectReference mor)
		{
			return new HostDatastoreBrowser(this, mor);
		}

		internal HostDatastoreBrowser CreateHostDatastoreBrowser(ObjectContent oc)
		{
			return new HostDatastoreBrowser(this, oc);
		}

		internal FileManager CreateFileManager(ManagedObjectReference mor)
		{
			return new FileManager(this, mor);
		}

		internal FileManager CreateFileManager(ObjectContent oc)
		{
			return new FileManager(this, oc);
		}

		internal VirtualDiskManager CreateVirtualDiskManager(ManagedObjectReference mor)
		{
			return new VirtualDiskManager(this, mor);
		}

		internal VirtualDiskManager CreateVirtualDiskManager(ObjectContent oc)
		{
			return new VirtualDiskManager(this, oc);
		}

		/// <summary>
		/// Connect builds its own SessionManager directly; this factory returns a separate wrapper
		/// and leaves the SessionManager property unchanged.
		/// </summary>
		internal SessionManager CreateSessionManager(ManagedObjectReference mor)
		{
			return new SessionManager(this, mor);
		}

		internal SessionManager CreateSessionManager(ObjectContent oc)
		{
			return new SessionManager(this, oc);
		}

		internal LicenseAssignmentManager CreateLicenseAssignmentManager(ManagedObjectReference mor)
		{
			return new LicenseAssignmentManager(this, mor);
		}

		internal LicenseAssignmentManager CreateLicenseAssignmentManager(ObjectContent oc)
		{
			return new LicenseAssignmentManager(this, oc);
		}

		internal Network CreateNetwork(ManagedObjectReference mor)
		{
			return new Network(this, mor);
		}

		internal Network CreateNetwork(ObjectContent oc)
		{
			return new Network(this, oc);
		}

		internal DistributedVirtualPortgroup CreateDistributedVirtualPortgroup(ManagedObjectReference mor)
		{
			return new DistributedVirtualPortgroup(this, mor);
		}

		internal DistributedVirtualPortgroup CreateDistributedVirtualPortgroup(ObjectContent oc)
		{
			return new DistributedVirtualPortgroup(this, oc);
		}

		internal DistributedVirtualSwitch CreateDistributedVirtualSwitch(ManagedObjectReference mor)
		{
			return new DistributedVirtualSwitch(this, mor);
		}

		internal DistributedVirtualSwitch CreateDistributedVirtualSwitch(ObjectContent oc)
		{
			return new DistributedVirtualSwitch(this, oc);
		}

		internal VmwareDistributedVirtualSwitch CreateVmwareDistributedVirtualSwitch(ManagedObjectReference mor)
		{
			return new VmwareDistributedVirtualSwitch(this, mor);
		}

		internal VmwareDistributedVirtualSwitch CreateVmwareDistributedVirtualSwitch(ObjectContent oc)
		{
			return new VmwareDistributedVirtualSwitch(this, oc);
		}

		internal HostStorageSystem CreateHostStorageSystem(ManagedObjectReference mor)
		{
			return new HostStorageSystem(this, mor);
		}

		internal HostStorageSystem CreateHostStorageSystem(ObjectContent oc)
		{
			return new HostStorageSystem(this, oc);
		}

		internal HostDatastoreSystem CreateHostDatastoreSystem(ManagedObjectReference mor)
		{
			return new HostDatastoreSystem(this, mor);
		}

		internal HostDatastoreSystem CreateHostDatastoreSystem(ObjectContent oc)
		{
			return new HostDatastoreSystem(this, oc);
		}

		internal GuestOperationsManager CreateGuestOperationsManager(ManagedObjectReference mor)
		{
			return new GuestOperationsManager(this, mor);
		}

		internal GuestOperationsManager CreateGuestOperationsManager(ObjectContent oc)
		{
			return new GuestOperationsManager(this, oc);
		}

		internal GuestAuthManager CreateGuestAuthManager(ManagedObjectReference mor)
		{
			return new GuestAuthManager(this, mor);
		}

		internal GuestAuthManager CreateGuestAuthManager(ObjectContent oc)
		{
			return new GuestAuthManager(this, oc);
		}

		internal GuestFileManager CreateGuestFileManager(ManagedObjectReference mor)
		{
			return new GuestFileManager(this, mor);
		}

		internal GuestFileManager CreateGuestFileManager(ObjectContent oc)
		{
			return new GuestFileManager(this, oc);
		}

		internal GuestProcessManager CreateGuestProcessManager(ManagedObjectReference mor)
		{
			return new GuestProcessManager(this, mor);
		}

		internal GuestProcessManager CreateGuestProcessManager(ObjectContent oc)
		{
			return new GuestProcessManager(this, oc);
		}

		internal HttpNfcLease CreateHttpNfcLease(ManagedObjectReference mor)
		{
			return new HttpNfcLease(this, mor);
		}

		internal HttpNfcLease CreateHttpNfcLease(ObjectContent oc)
		{
			return new HttpNfcLease(this, oc);
		}

		internal OvfManager CreateOvfManager(ManagedObjectReference mor)
		{
			return new OvfManager(this, mor);
		}

		internal OvfManager CreateOvfManager(ObjectContent oc)
		{
			return new OvfManager(this, oc);
		}

        /// <summary>
        /// Same two-overload pattern as the other factories, here for HostAutoStartManager.
        /// </summary>
        internal HostAutoStartManager CreateHostAutoStartManager(ManagedObjectReference mor)
        {
            return new HostAutoStartManager(this, mor);
        }

        internal HostAutoStartManager CreateHostAutoStartManager(ObjectContent oc)
        {
            return new HostAutoStartManager(this, oc);
        }
    }
}
