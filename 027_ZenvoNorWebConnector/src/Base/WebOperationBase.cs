/*
 * Base for every web operation. The constructor starts the timer, builds the logger, client
 * factory, cache factory and logic factory for one request, and reads the operation's
 * supported-version attribute. Invoke is the template around the subclass's InvokeImpl: it
 * authorizes, logs the start and a debug dump of the request, runs InvokeImpl and dumps its
 * result, and re-dumps the request at error level on failure. In a finally block it then releases
 * the client and logs the end with the elapsed time.
 */
using SystemProvisioning;
using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Security;
using System.ServiceModel.Web;

using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Cache;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Base
{
	/// <summary>
	///  WCF の OperationContract attribute を持つ method に関する知識を持っている。
	/// </summary>
	abstract partial class WebOperationBase<T> : IWebOperation<T>
	{
		/// <summary>
		/// InvokeImpl の処理を実装する。
		/// </summary>
		/// <returns>処理結果。</returns>
		internal abstract T InvokeImpl();

		/// <summary>
		/// LogicFactoryを取得する
		/// </summary>
		internal ILogicFactory LogicFactory { get; set; }
		internal CmdbCacheFactory CmdbCache { get; set; }

		/// <summary>
		/// Logger
		/// </summary>
		internal ILogger Logger { get; set; }

		/// <summary>
		/// 処理を行う際に Logging を行うか。
		/// </summary>
		protected virtual bool Logging { get { return true; } }

		/// <summary>
		/// 経過時間
		/// </summary>
		internal Stopwatch Stopwatch { get; set; }

		internal UcClientFactory ClientFactory { get; set; }

		/// <summary>
		/// UniversalConnector への client
		/// </summary>
		internal global::UniversalConnectorServerClient Client
		{
			// Each access goes through ClientFactory, and Invoke calls ReleaseClient when the
			// operation ends.
			get { return ClientFactory.GetClient(); }
		}

		/// <summary>
		/// ログイン user 名
		/// </summary>
		internal string UserName
		{
			get { return ClientFactory.Credential == null ? null : ClientFactory.Credential.UserName; }
		}

		/// <summary>
		/// レスポンスの出力コンテキスト
		/// </summary>
		internal OutgoingWebResponseContext OutgoingResponse
		{
			// Works only while a WCF web request is being served, because
			// WebOperationContext.Current is null otherwise.
			get { return WebOperationContext.Current.OutgoingResponse; }
		}

		/// <summary>
		/// http status code
		/// </summary>
		internal HttpStatusCode HttpStatusCode
		{
			get { return OutgoingResponse.StatusCode; }
			set { OutgoingResponse.StatusCode = value; }
		}

		/// <summary>
		/// このAPIでサポートするAPI Version情報
		/// </summary>
		internal SupportedVersionAttribute SupportedApiVersion { get; set; }

		/// <summary>
		/// この操作の最小サポートバージョン
		/// </summary>
		internal ApiVersion MinSupportedApiVersion { get { return SupportedApiVersion.MinApiVersion; } }

		/// <summary>
		/// この操作の最大サポートバージョン
		/// </summary>
		internal ApiVersion MaxSupportedApiVersion { get { return SupportedApiVersion.MaxApiVersion; } }

		/// <summary>
		/// The Stopwatch starts here, so Elapsed counts from construction, not only from Invoke.
		/// The factories share this Logger, and the logic factory shares this ClientFactory, which
		/// Invoke releases.
		/// </summary>
		internal WebOperationBase()
		{
			Stopwatch = Stopwatch.StartNew();
			Logger = LogManager.Default.Get();
			ClientFactory = new UcClientFactory(Logger);
            CmdbCache = new CmdbCacheFactory(Logger);
			LogicFactory = new LogicFactory(Logger, ClientFactory, CmdbCache);
			SupportedApiVersion = SupportedVersionAttribute.Get(this);
		}

		/// <summary>
		/// WCF の OperationContract attribute を持つ method から InvokeImpl をラップして呼び出すメソッド。
		/// WebServiceBase の各メソッドは WCF の OperationContract 属性を持ち、このメソッドを介して InvokeImpl を呼び出す。
		/// 各レイヤー共通、もしくは個別になる処理は Template Method パターンを使用して各 WebOperationBase 系のクラスで定義するようにする。
		/// </summary>
		/// <returns>処理結果。</returns>
		/// <exception cref="HttpForbiddenException">認証失敗</exception>
		public T Invoke()
		{
			// Runs before the try block, so a failure here skips the start log, InvokeImpl and the
			// finally block below.
			Authorize();

			if (Logging)
			{
				Logger.Info("---- Start {0} by {1} (API Version: request='{2}', default='{3}', impl={4}-{5}) ----",
					GetType().Name,
					UserName, WcfUtils.GetHttpHeader(Constants.SscApiVersionHeader), Config.Default.DefaultApiVersion, MinSupportedApiVersion, MaxSupportedApiVersion);
				DumpRequest(DLevel.DEBUG);
			}
			try
			{
				T result = InvokeImpl();
				DumpResponse(result);
				return result;
			}
			catch (Exception)
			{
				DumpRequest(DLevel.ERROR);
				// throw; rethrows the original exception with its stack, so callers still see the
				// operation's own error type.
				throw;
			}
			finally
			{
				ClientFactory.ReleaseClient();
				if (Logging)
				{
					TimeSpan elapsedTime = Stopwatch.Elapsed;
					Logger.Info("---- End {0} by {1}, Elapsed={2}{3} ----", GetType().Name, UserName, elapsedTime, CreateSlowApiLog(elapsedTime.TotalSeconds));
				}
			}
		}

		private string CreateSlowApiLog(double totalSeconds)
		{
			if (totalSeconds < 1)
			{
				return "";
			}
			else
			{
				// Convert.ToInt32 rounds, so 3.4 s gives " (slow!!!)" and anything from 20 s up is
				// capped at twenty marks; under one second adds nothing.
				int count = Math.Min(Convert.ToInt32(totalSeconds), 20);
				return string.Format(" (slow{0})", new string('!', count));
			}
		}

		private void DumpResponse(object response, string message = "Response body:")
		{
			// Dumping is skipped below debug level, and exceptions from dumping are swallowed so
			// that a successful result is not lost to logging.
			if (!Logger.Enabled(DLevel.DEBUG))
				return;

			try
			{
				if (response == null)
					return;
				Logger.DebugDump(response, message);
			}
			catch (Exception)
			{
			}
		}

		private void DumpRequest(DLevel level, string message = "Request body:")
		{
			if (!Logger.Enabled(level))
				return;

			try
			{
				object request = GetRequest();
				if (request == null)
					return;

				if (level == DLevel.DEBUG)
					Logger.DebugDump(request, message);
				else
					Logger.Dump(request, level, message);
			}
			catch (Exception)
			{
			}
		}

		private object GetRequest()
		{
			// Reads a public instance property named Request by reflection. For operations without
			// one, InvokeMember throws and DumpRequest swallows the exception, so only operations
			// with a Request property get dumped.
			return GetType().InvokeMember("Request", BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public, null, this, null);
		}
	}
}
