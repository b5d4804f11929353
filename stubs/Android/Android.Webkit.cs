// Stand-in for Mono.Android's Android.Webkit: a WebView that renders nothing. LoadUrl asks the client's
// ShouldInterceptRequest off the main thread (as Android does) and reports back through the client
// callbacks on the main loop; without an intercepted response the page stays empty for now.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum CacheModes { Default = -1, Normal = 0, CacheElseNetwork = 1, NoCache = 2 }

    public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8 }

    public class WebSettings : Java.Lang.Object
    {
        public enum RenderPriority { Normal, High, Low }

        public bool AllowFileAccess { get; set; }
        public bool AllowContentAccess { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public CacheModes CacheMode { get; set; }
        public void SetRenderPriority(RenderPriority priority) { }
    }

    public class WebView : View
    {
        WebViewClient mClient = new WebViewClient();
        WebChromeClient mChromeClient = new WebChromeClient();
        int mLoad;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        // The page content as loaded (intercepted response or data), for checks.
        public string Content { get; private set; }

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        public void SetWebViewClient(WebViewClient client) => mClient = client ?? new WebViewClient();
        public void SetWebChromeClient(WebChromeClient client) => mChromeClient = client ?? new WebChromeClient();

        public void LoadUrl(string url) => LoadUrl(url, null);

        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            int load = ++mLoad;
            Url = url;
            var request = new WebResourceRequest(url, additionalHttpHeaders);
            mClient.OnPageStarted(this, url, null);
            Task.Run(() =>
            {
                WebResourceResponse response = null;
                WebResourceError error = null;
                try { response = mClient.ShouldInterceptRequest(this, request); }
                catch (Exception e) { error = new WebResourceError(ClientError.Unknown, e.Message); }
                string content = null;
                if (response?.Data != null)
                    using (var reader = new StreamReader(response.Data))
                        content = reader.ReadToEnd();
                Looper.Post(() =>
                {
                    if (load != mLoad)
                        return;
                    if (error != null)
                        mClient.OnReceivedError(this, request, error);
                    else if (response != null && response.StatusCode >= 400)
                        mClient.OnReceivedHttpError(this, request, response);
                    else
                        Content = content;
                    Finish(url);
                });
            });
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            ++mLoad;
            Url = baseUrl ?? "about:blank";
            Content = data;
            mClient.OnPageStarted(this, Url, null);
            Looper.Post(() => Finish(Url));
        }

        void Finish(string url)
        {
            mChromeClient.OnProgressChanged(this, 100);
            mClient.OnPageFinished(this, url);
        }

        public void ClearHistory() { }

        internal override string DumpText => Url;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
        public virtual void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm) => handler.Cancel();
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error) => handler.Cancel();
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
        string Method { get; }
        bool IsForMainFrame { get; }
        IDictionary<string, string> RequestHeaders { get; }
    }

    internal sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public WebResourceRequest(string url, IDictionary<string, string> headers)
        {
            Url = Android.Net.Uri.Parse(url);
            RequestHeaders = new Dictionary<string, string>(headers ?? new Dictionary<string, string>());
        }

        public Android.Net.Uri Url { get; }
        public string Method => "GET";
        public bool IsForMainFrame => true;
        public IDictionary<string, string> RequestHeaders { get; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(string mimeType, string encoding, Stream data) : this(mimeType, encoding, 200, "OK", null, data) { }

        public WebResourceResponse(string mimeType, string encoding, int statusCode, string reasonPhrase, IDictionary<string, string> responseHeaders, Stream data)
        {
            MimeType = mimeType;
            Encoding = encoding;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            ResponseHeaders = responseHeaders ?? new Dictionary<string, string>();
            Data = data;
        }

        public string MimeType { get; }
        public string Encoding { get; }
        public int StatusCode { get; }
        public string ReasonPhrase { get; }
        public IDictionary<string, string> ResponseHeaders { get; }
        public Stream Data { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        internal WebResourceError(ClientError errorCode, string description) { ErrorCode = errorCode; Description = description; }
        public ClientError ErrorCode { get; }
        public string Description { get; }
    }

    public class HttpAuthHandler : Java.Lang.Object
    {
        public virtual void Proceed(string username, string password) { }
        public virtual void Cancel() { }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public virtual void Proceed() { }
        public virtual void Cancel() { }
    }
}
