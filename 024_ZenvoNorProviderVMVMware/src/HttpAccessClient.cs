/*
 * Wraps an HttpClient built with NamePasswordHandler and the caller's default headers, and turns
 * its async calls into blocking ones. Get starts a request that returns once the headers arrive,
 * then streams the body to a callback. Put waits for the request in slices and calls a polling
 * callback after each slice that ends before the request completes. One CancellationTokenSource is
 * shared by all requests, so Cancel stops whichever request is running. Unwrapping
 * AggregateException makes callers see the original exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Http通信のラッパクラス
    /// </summary>
    class HttpAccessClient : IDisposable
    {
        /// <summary>
        /// 要求キャンセル用のチケット
        /// </summary>
        internal CancellationTokenSource ticket;

        /// <summary>
        /// 通信用クライアントオブジェクト
        /// </summary>
        internal HttpClient client { get; private set; }

        #region public 通信未設定のHttpClientインスタンスを構築する.
        public HttpAccessClient(string username, string password, int timeout, Dictionary<string, string> headers)
        {
            client = new HttpClient(new NamePasswordHandler(username, password, timeout));
            // The same timeout, in seconds, limits the whole request here and is also passed to
            // the handler. For example, 30 allows 30 seconds.
            client.Timeout = TimeSpan.FromSeconds(timeout);
            // One token source serves the whole lifetime of the instance. Once Cancel has run,
            // requests started later begin with a token that is already cancelled.
            ticket = new CancellationTokenSource();

            if (headers != null)
            {
                foreach (var each in headers)
                {
                    client.DefaultRequestHeaders.Add(each.Key, each.Value);
                }
            }
        }
        #endregion

        #region public インスタンスを破棄する
        public void Dispose()
        {
            if (client != null)
            {
                client.Dispose();
                client = null;
            }
        }
        #endregion

        #region public 実行中のリクエストにキャンセルをかける.
        public void Cancel()
        {
            Logger.Out.Trace1("Called.");
            ticket.Cancel();
        }
        #endregion

        #region public Get要求で通信を行い指定したActionを処理内容として実行する
        public void Get(Uri resource, System.Action<Stream> converter)
        {
            Request(
                request: () => client.GetAsync(resource, HttpCompletionOption.ResponseHeadersRead, ticket.Token),
                body: (r) => GetContent(r, converter));
        }
        #endregion

        #region public Put要求で通信を行い、操作をポーリングする.
        public void Put(Uri resource, HttpContent content, System.Action polling, int pollongSec = 60)
        {
            Request(
                request: () => client.PutAsync(resource, content, ticket.Token),
                body: (r) => PutContent(r, polling, pollongSec));
        }
        #endregion

        private void Request(Func<Task<HttpResponseMessage>> request, System.Action<Task<HttpResponseMessage>> body)
        {
            // The task is started outside the try, so the abort handler below can still cancel it
            // and wait for it.
            var wait = request();
            try
            {
                body(wait);
            }
            catch (ThreadAbortException)
            {
                // On a thread abort the request is cancelled and waited for, so it does not run on
                // unobserved. The runtime rethrows ThreadAbortException when this catch ends.
                Cancel();
                try
                {
                    wait.Wait();
                }
                catch (AggregateException e)
                {
                    if (e.InnerException != null)
                        Logger.Out.Exception(e.InnerException);
                }
            }
        }

        #region private Getで実行する操作を抽象化したもの
        private void GetContent(Task<HttpResponseMessage> request, Action<Stream> converter)
        {
            // Because of ResponseHeadersRead, Result returns once the headers arrive. The status
            // is checked before the body stream is handed to the converter.
            request.Result.ThrowIfNotOk();
            
            WaitAsyncWork(() =>
            {
                using (var dump = request.Result.Content.ReadAsStreamAsync().Result)
                {
                    converter(dump);
                }
            });
        }
        #endregion

        #region private PutPostで実行する操作を抽象化したもの
        private void PutContent(Task<HttpResponseMessage> request, System.Action polling, int pollingSec)
        {
            WaitAsyncWork(() =>
            {
                // Each pass waits up to pollingSec seconds; with the default 60 that is 60000 ms.
                // polling runs after each wait that ends before the upload task finishes. The
                // status is checked only after the loop ends.
                while (request.Wait(pollingSec * 1000).Not())
                {
                    polling();
                }
            });

            request.Result.ThrowIfNotOk();
        }
        #endregion

        #region private 非同期操作の最終結果を通知する.
        private void WaitAsyncWork(System.Action action)
        {
            try
            {
                action();
            }
            catch (AggregateException e)
            {
                // The first inner exception is thrown in place of the AggregateException that
                // .Result or .Wait produce. Rethrowing it this way replaces its stack trace.
                if (e.InnerException != null)
                    throw e.InnerException;
                throw;
            }
        }
        #endregion
    }
}
