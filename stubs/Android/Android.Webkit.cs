// Stand-in for Mono.Android's Android.Webkit: a WebView that renders nothing and runs no script. It
// loads a page and its scripts, style sheets and images over HTTP (or from the client's
// ShouldInterceptRequest) and calls its WebViewClient and WebChromeClient in Android's order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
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
        static readonly HttpClient sHttp = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true });
        static readonly Regex sSubresource = new Regex(@"<(?:script|img)\b[^>]*\bsrc=""([^""]+)""|<link\b[^>]*\bhref=""([^""]+)""", RegexOptions.IgnoreCase);

        WebViewClient mClient = new WebViewClient();
        WebChromeClient mChromeClient = new WebChromeClient();
        // Credentials the client gave for a host, sent again without asking.
        readonly Dictionary<string, string> mAuth = new Dictionary<string, string>();
        int mLoad;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        // The page content as loaded (intercepted or downloaded response, or data).
        public string Content { get; private set; }

        /// <summary>
        /// Empty here; Android turns on remote debugging of the contents of every WebView in the
        /// app.
        /// </summary>
        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        public void SetWebViewClient(WebViewClient client) => mClient = client ?? new WebViewClient();
        public void SetWebChromeClient(WebChromeClient client) => mChromeClient = client ?? new WebChromeClient();

        public void LoadUrl(string url) => LoadUrl(url, null);

        // As Android: the main frame is asked of ShouldInterceptRequest off the main thread, else
        // loaded over HTTP (an auth challenge goes to OnReceivedHttpAuthRequest); then, on the main
        // loop, OnPageStarted and the progress; then each script, style sheet and image of the page
        // the same way; then OnPageFinished. Failures go to OnReceivedError / OnReceivedHttpError.
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            int load = ++mLoad;
            Url = url;
            // A URL that does not start with http loads here as an empty page, with OnPageStarted
            // called at once on the caller's thread; Android loads file, content and other schemes
            // and calls OnPageStarted later from its message loop.
            if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                Show(load, url, string.Empty);
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    Load(load, url, additionalHttpHeaders);
                }
                catch (Exception e)
                {
                    // An exception in a client callback ends the app, as on the phone.
                    Looper.Post(() => ExceptionDispatchInfo.Capture(e).Throw());
                }
            });
        }

        void Load(int load, string url, IDictionary<string, string> additionalHttpHeaders)
        {
            var request = new WebResourceRequest(url, additionalHttpHeaders, true);
            var (response, error, content) = Fetch(request);
            var started = new ManualResetEventSlim();
            Looper.Post(() =>
            {
                if (load == mLoad)
                {
                    mClient.OnPageStarted(this, url, null);
                    mChromeClient.OnProgressChanged(this, 10);
                    Content = content ?? string.Empty;
                    Report(request, response, error);
                }
                started.Set();
            });
            started.Wait();
            foreach (Match m in sSubresource.Matches(content ?? string.Empty))
            {
                if (load != mLoad)
                    return;
                var sub = new WebResourceRequest(new System.Uri(new System.Uri(url), m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToString(), null, false);
                var (subResponse, subError, _) = Fetch(sub);
                Looper.Post(() =>
                {
                    if (load == mLoad)
                        Report(sub, subResponse, subError);
                });
            }
            Looper.Post(() => Finish(load, url));
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl ?? "about:blank";
            Show(++mLoad, Url, data);
        }

        void Show(int load, string url, string data)
        {
            mClient.OnPageStarted(this, url, null);
            Content = data;
            Looper.Post(() => Finish(load, url));
        }

        void Finish(int load, string url)
        {
            if (load != mLoad)
                return;
            mChromeClient.OnProgressChanged(this, 100);
            mClient.OnPageFinished(this, url);
        }

        void Report(IWebResourceRequest request, WebResourceResponse response, WebResourceError error)
        {
            if (error != null)
                mClient.OnReceivedError(this, request, error);
            else if (response.StatusCode >= 400)
                mClient.OnReceivedHttpError(this, request, response);
        }

        // One request: the client's response, else the network's (runs off the main thread).
        (WebResourceResponse, WebResourceError, string) Fetch(WebResourceRequest request)
        {
            try
            {
                var response = mClient.ShouldInterceptRequest(this, request) ?? Download(request);
                string content = null;
                if (response.Data != null)
                    using (var reader = new StreamReader(response.Data))
                        content = reader.ReadToEnd();
                return (response, null, content);
            }
            catch (HttpRequestException e)
            {
                var code = e.InnerException is System.Net.Sockets.SocketException s && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound ? ClientError.HostLookup : ClientError.Connect;
                return (null, new WebResourceError(code, e.Message), null);
            }
            catch (TaskCanceledException e)
            {
                return (null, new WebResourceError(ClientError.Timeout, e.Message), null);
            }
        }

        WebResourceResponse Download(WebResourceRequest request)
        {
            var uri = new System.Uri(request.Url.ToString());
            string authorization = null;
            while (true)
            {
                var message = new HttpRequestMessage(HttpMethod.Get, uri);
                foreach (var header in request.RequestHeaders)
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                lock (mAuth)
                    mAuth.TryGetValue(uri.Authority, out authorization);
                if (authorization != null)
                    message.Headers.TryAddWithoutValidation("Authorization", authorization);
                var reply = sHttp.Send(message);
                var challenge = reply.Headers.WwwAuthenticate.FirstOrDefault(h => h.Scheme == "Basic");
                if (reply.StatusCode == HttpStatusCode.Unauthorized && challenge != null && authorization == null)
                {
                    var handler = new HttpAuthHandler();
                    var asked = new ManualResetEventSlim();
                    Looper.Post(() =>
                    {
                        mClient.OnReceivedHttpAuthRequest(this, handler, uri.Host, RealmOf(challenge.Parameter));
                        asked.Set();
                    });
                    asked.Wait();
                    if (handler.Credentials != null)
                    {
                        lock (mAuth)
                            mAuth[uri.Authority] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(handler.Credentials));
                        continue;
                    }
                }
                var headers = reply.Headers.Concat(reply.Content.Headers).ToDictionary(h => h.Key.ToLowerInvariant(), h => string.Join(",", h.Value));
                return new WebResourceResponse(reply.Content.Headers.ContentType?.MediaType, "utf-8", (int)reply.StatusCode, reply.ReasonPhrase, headers, reply.Content.ReadAsStream());
            }
        }

        static string RealmOf(string parameter) => Regex.Match(parameter ?? string.Empty, "realm=\"?([^\"]*)").Groups[1].Value;

        /// <summary>
        /// Empty here, as this stub keeps no back and forward list; Android's ClearHistory empties
        /// that list.
        /// </summary>
        public void ClearHistory() { }

        // The page as a user reads it: its text without head, scripts and tags.
        internal override string DumpText
        {
            get
            {
                var text = Regex.Replace(Content ?? string.Empty, "<(head|script|style)\\b.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " ")), "\\s+", " ").Trim();
            }
        }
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
        public WebResourceRequest(string url, IDictionary<string, string> headers, bool isForMainFrame)
        {
            Url = Android.Net.Uri.Parse(url);
            RequestHeaders = new Dictionary<string, string>(headers ?? new Dictionary<string, string>());
            IsForMainFrame = isForMainFrame;
        }

        public Android.Net.Uri Url { get; }
        public string Method => "GET";
        public bool IsForMainFrame { get; }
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
        internal string Credentials { get; private set; }
        public virtual void Proceed(string username, string password) => Credentials = username + ":" + password;
        public virtual void Cancel() => Credentials = null;
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        /// <summary>
        /// Proceed and Cancel do nothing here; on Android they resume or stop the load that the
        /// certificate error held up.
        /// </summary>
        public virtual void Proceed() { }
        public virtual void Cancel() { }
    }
}
