/*
 * Downloads one URL to a file in the background and exposes progress, completion and error state
 * for callers to poll. Download builds an instance, and its constructor starts an async WebClient
 * transfer with a five-minute request timeout. The progress event scales the percentage to the
 * range 0 to 1. The completed event records a cancellation or the error message, detaches both
 * handlers, disposes the client and sets isDone last. A static field runs a one-time setup that
 * installs a ServicePointManager certificate validation callback for the whole process.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace TORVATRA.Game.Touken.Util
{
    public class SafeDownloader
    {
        /**
         * 進捗状況を返します。
         */
        public float progress { get; private set; }
        /**
         * ダウンロードが終わったら true を返します。
         * 失敗したとしても終わっていたら true を返します。
         */
        public bool isDone { get; private set; }
        /**
         * エラーがあったら内容を返します。
         * ダウンロードが終わっていない場合や、エラーがない場合は null を返します。
         */
        public string error { get; private set; }


        private string _Url;
        /**
         * ダウンロードしているURLを返します。
         */
        public string url { get { return _Url; } }

        private SafeDownloader() { }

        /**
         * ダウンロード処理を開始します。
         * @param url               : ダウンロードするURL
         * @param download_path     : ダウンロードしたファイルを保存するパス
         */
        public static SafeDownloader Download(string url, string download_path)
        {
            var retval = new SafeDownloader(url, download_path);
            return retval;
        }


        private SafeDownloader(string url, string download_path)
        {
            _Url = url;

            // new Uri throws on a malformed url before any client is created, so in that case
            // Download fails synchronously.
            var uri = new Uri(_Url);

            var downloadClient = new WebClientWithTimeout();
            downloadClient.DownloadFileCompleted += this.downloadClient_DownloadFileCompleted;
            downloadClient.DownloadProgressChanged += this.downloadClient_DownloadProgressChanged;

            downloadClient.DownloadFileAsync(uri, download_path);
        }

        private void downloadClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, so 50 gives 0.5f.
            this.progress = (float)e.ProgressPercentage * 0.01f;
        }
        private void downloadClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var sender2 = sender as WebClient;

            if (e.Cancelled)
            {
                // error stays null on success, so isDone true together with error null means the
                // download succeeded.
                this.error = "cancelled";
            }
            else if (e.Error != null)
            {
                this.error = e.Error.Message;
            }

            sender2.DownloadFileCompleted -= this.downloadClient_DownloadFileCompleted;
            sender2.DownloadProgressChanged -= this.downloadClient_DownloadProgressChanged;
            sender2.Dispose();

            // Set last, after the error is recorded and the client is released.
            this.isDone = true;
        }

        public void Dispose()
        {
            // Resets only the reported state and leaves the WebClient alone; the client disposes
            // itself in the completed handler.
            this._Url = null;
            progress = 0;
            error = null;
            isDone = false;
        }

        /************************************************/

        /**
         * 初期化処理をスタティックにしておくと、まとめてやってくれます。
         */
        private class SafeDownloadInit
        {
            static bool _IsInit;
            public SafeDownloadInit()
            {
                // The static flag turns later constructions into no-ops, so the callback is
                // assigned only once.
                if (_IsInit == true) return;
                _IsInit = true;

                ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
            }

            static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // Accepts a certificate only when the platform reports no SSL policy errors.
                return sslPolicyErrors == SslPolicyErrors.None;
            }
        }
        /// <summary>
        /// Building this instance when the type is first used runs the one-time setup above.
        /// </summary>
        static SafeDownloadInit _Init = new SafeDownloadInit();
    }

    class WebClientWithTimeout : WebClient
    {
        int _Timeout = 300000; // ミリ秒　ここでは５分

        public WebClientWithTimeout() : base() { }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            var retval = base.GetWebRequest(uri);
            // Sets the timeout on each request this client creates.
            retval.Timeout = _Timeout;
            return retval;
        }
    }
}
