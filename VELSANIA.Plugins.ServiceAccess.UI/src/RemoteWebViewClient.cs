/*
 * Drives a web view pointed at a remote controller's web page: it answers authentication with a
 * fixed user id and the controller's MAC address, replaces failed loads with inline HTML error
 * pages, and caches the page's static files on disk. ShouldInterceptRequest downloads the entry
 * page itself, takes a build hash from its app script name, and deletes cache folders left by
 * other hashes. Later .css, .js and .json requests are served from the folder for that hash and
 * downloaded and saved on first use. mHash and mRootPath are set only by the entry-page request,
 * so asset caching starts only after that request has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.Runtime;
using Android.Webkit;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;


namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class RemoteWebViewClient : WebViewClient
    {        
        /// <summary>
        /// Raised from OnPageFinished without a null check, so a subscriber must exist before any
        /// page finishes.
        /// </summary>
        public event Action OnPageLoadingFinished;

        /// <summary>
        /// Also used as the lock object around cache-folder cleanup.
        /// </summary>
        private Context mContext;
        /// <summary>
        /// Used as the password both in the HTTP auth challenge (lower-cased) and in the Basic
        /// header built by InitWebClient (as given).
        /// </summary>
        private string mMacAddress;
        private const string RemoteUserId = "Remote";
        /// <summary>
        /// Entry page URL: an exact match marks the entry request, it is stripped from asset URLs
        /// to get cache-relative paths, and error callbacks match against it with Contains.
        /// </summary>
        private string mUrl;
        /// <summary>
        /// Empty until the entry page has been intercepted; while empty, no asset caching happens.
        /// </summary>
        private string mHash;
        /// <summary>
        /// Per-URL cache root under the Personal folder; null until the entry page is intercepted.
        /// </summary>
        private string mRootPath;
        
        /// <summary>
        /// The CSS braces are doubled because the text goes through string.Format; {0} takes the
        /// message.
        /// </summary>
        private const string HtmlErrorFormat = "<html><head><style type='text/css'>body{{padding:100px 0;text-align: center;height: 200px;font-size:20px;}}</style></head><body><p><h1>{0}</h1></p></body></html>";
        /// <summary>
        /// Same page as HtmlErrorFormat with a 10px font, used for the longer connection-error
        /// text.
        /// </summary>
        private const string HtmlSmallerFontErrorFormat = "<html><head><style type='text/css'>body{{padding:100px 0;text-align: center;height: 200px;font-size:10px;}}</style></head><body><p><h1>{0}</h1></p></body></html>";

        public RemoteWebViewClient(Context context, string macAddress, string url)
        {
            mContext = context;
            mMacAddress = macAddress;
            mUrl = url;                  
        }

        /// <summary>
        /// Defers to the base handler, so certificate errors get the default WebViewClient
        /// behaviour.
        /// </summary>
        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            base.OnReceivedSslError(view, handler, error);
        }

        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            
            // Only failures of requests whose URL contains mUrl are handled; failures of other
            // resources leave the page as it is.
            if (!request.Url.ToString().Contains(mUrl))
                return;
            var appName = VELSANIA.Core.CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                
            // Only host lookup, timeout and connect failures replace the page; every other error
            // code is ignored.
            if (error.ErrorCode == ClientError.HostLookup || error.ErrorCode == ClientError.Timeout || error.ErrorCode == ClientError.Connect)
            {                                               
                var errorMessage = string.Format(Strings.Error_ConnectionError, appName);
                // Each comma becomes a line break, so "A, B" shows as "A" and " B" on two lines.
                errorMessage = errorMessage.Replace(",", "<br>");
                var displayError = string.Format(HtmlSmallerFontErrorFormat, errorMessage);                
                view.LoadDataWithBaseURL(null, displayError, "text/html", "UTF-8", null);
            }                     
        }

        /// <summary>
        /// Picks an inline error page by status code: 403 with the x-farmlink-failed header, 401
        /// (nothing shown), or 401 to 599. A 400 falls outside every branch and leaves the page
        /// unchanged.
        /// </summary>
        public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            // A 403 without that header enters this branch, skips the others and shows nothing.
            if (errorResponse.StatusCode == 403)
            {
                if (errorResponse.ResponseHeaders.ContainsKey("x-farmlink-failed"))
                {
                    //Probably farmlink1 controller
                    var appName = VELSANIA.Core.CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                    var errorMessage = string.Format(ServiceAccessStrings.ServiceAccess_Remote_Web_Farmlink1_Unsupported, appName);
                    var displayError = string.Format(HtmlErrorFormat, errorMessage);                    
                    view.LoadDataWithBaseURL(null, displayError, "text/html", "UTF-8", null);
                    return;
                }
            }
            else if (errorResponse.StatusCode == 401)
            {
            }
            else if (errorResponse.StatusCode > 400 && errorResponse.StatusCode <= 599)
            {
                // Font file failures are ignored; once mHash is set, ShouldInterceptRequest
                // answers woff requests with an empty body.
                if (request.Url.EncodedPath.Contains("woff"))
                {
                    //it is ok, ignore it.
                    Console.WriteLine("woff2 file request - ignore");
                    return;
                }

                string displayError;
                if (errorResponse.StatusCode == 404 && request.Url.EncodedPath.Contains("/serviceaccess"))
                {
                    //Obsolete path                    
                    displayError = string.Format(HtmlErrorFormat, ServiceAccessStrings.ServiceAccess_Remote_Controller_NoMirror);
                }
                else if (errorResponse.StatusCode == 503 && request.Url.EncodedPath.Contains("/iopanel"))
                {
                    //"/iopanel/Testing/def100.json?_=1552454217850"
                    //workaround to stop infinite loop
                    

                    return;
                }
                else
                {
                    displayError = string.Format(HtmlErrorFormat, ServiceAccessStrings.ServiceAccess_Remote_Web_Load_Error);
                }

                // Replaces the whole view content with the error page; the null base URL means it
                // has no origin to resolve links against.
                view.LoadDataWithBaseURL(null, displayError, "text/html", "UTF-8", null);
            }
        }
               
        /// <summary>
        /// Every challenge is answered with the same user and lower-cased MAC, whatever the host or
        /// realm.
        /// </summary>
        public override void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm)
        {
            handler.Proceed(RemoteUserId, mMacAddress.ToLower());
        }

        /// <summary>
        /// Handles three request kinds: the entry page (downloaded here and used to prepare the
        /// cache), woff fonts (empty body) and .css/.js/.json assets (served from the hash folder,
        /// downloaded on a miss). Anything else, or any exception, falls back to the base
        /// implementation.
        /// </summary>
        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
        {
            // Stays empty until a cache path is chosen; the catch block uses it to delete a partly
            // written file.
            var filename = string.Empty; 
            var sw = Stopwatch.StartNew();
            var threadId = Thread.CurrentThread.ManagedThreadId;
            try
            {
                if (request.Url?.ToString() == mUrl && !mUrl.Contains(".html")) //first page request
                {
                    var client = InitWebClient(request);

                    // The HTML is then scanned for the text between "app." and ".js":
                    // "app.3f9a1c.js" gives mHash "3f9a1c". With no match mHash stays empty and
                    // caching stays off.
                    var html = client.DownloadString(request.Url.ToString());
                    
                    //saving media path includes application folder in order not to saft through application
                    mHash = Regex.Match(html, @"(?<=app\.)(.(\w*))(?=\.js)").Value;

                    var mediaPath = mUrl.Replace(":", string.Empty).Replace("/", string.Empty).Replace(".", string.Empty)
                        .Replace("-", string.Empty);
                    mRootPath = string.Format("{0}/{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), mediaPath);

                    // Locking the shared Context keeps concurrent entry-page loads from
                    // enumerating and deleting the same folders at once.
                    lock (mContext)
                    {
                        if (Directory.Exists(mRootPath))
                        {
                            var dirs = Directory.EnumerateDirectories(mRootPath);
                            foreach (var dir in dirs)
                            {
                                // Keeps only the folder whose name ends with the current hash;
                                // with an empty hash EndsWith is true for every folder, so nothing
                                // is deleted.
                                if (!dir.EndsWith(mHash))
                                {
                                    Console.WriteLine("****** {1} obsolete folder found {0} - deleting", dir, threadId);
                                    Directory.Delete(dir, true);
                                }
                            }
                        }
                    }
                    
                    Console.WriteLine("****** {2}, loading {0}, hash={1}", request.Url, mHash, threadId);
                    // Returning the already downloaded HTML keeps the web view from fetching the
                    // entry page a second time.
                    return new WebResourceResponse("text/html","utf-8", GenerateStreamFromString(html));
                }

                if (!string.IsNullOrEmpty(mHash) && request.Url?.ToString().Contains("woff") == true)
                {
                    return new WebResourceResponse("application/x-font-opentype", "utf-8", GenerateStreamFromString(string.Empty)); 
                }

                // Only these three extensions are cached; images and other types go to the network
                // through the base call.
                if (!string.IsNullOrEmpty(mHash) &&
                    (request.Url?.ToString().EndsWith(".css") == true || request.Url?.ToString().EndsWith(".js") == true ||
                     request.Url?.ToString().EndsWith(".json") == true))
                {
                    var relativeUrl = request.Url.ToString().Replace(mUrl, string.Empty);

                    if (relativeUrl.StartsWith("/"))
                        relativeUrl = relativeUrl.Remove(0, 1);

                    // An empty path means the request was mUrl itself; it falls through to the
                    // default load.
                    if (!string.IsNullOrEmpty(relativeUrl))
                    {
                        var hashFolder = string.Format("{0}/{1}", mRootPath, mHash);
                        var candidate = string.Format("{0}/{1}", hashFolder, relativeUrl);
                        // GetFullPath resolves ".." segments, so a path such as "../x.js", or a
                        // hash that climbs out of mRootPath, is rejected and loaded from the
                        // network instead.
                        if (!IsInsideFolder(hashFolder, mRootPath) || !IsInsideFolder(candidate, hashFolder))
                        {
                            Console.WriteLine("****** {1} {0} outside cache folder - loading default", candidate, threadId);
                            return base.ShouldInterceptRequest(view, request);
                        }

                        filename = candidate;

                        Console.WriteLine("****** {2} loading hash={0}, filepath={1}", mHash, filename, threadId);

                        var mimeType = GetMimeType(request.Url.ToString());
                        var statusCode = 200;
                        var reasonPhrase = "OK";
                        var headers = new Dictionary<string, string>();
                        // Every cached response carries this header, whether read from disk or
                        // just downloaded.
                        headers.Add("Access-Control-Allow-Origin", "*");
                        // Cache miss: download, write to disk, then serve the same bytes from
                        // memory.
                        if (!File.Exists(filename)) //file not found
                        {
                            Console.WriteLine("****** {2} loading hash={0}, filepath={1} - not found, downloading", mHash, filename, threadId);

                            //perform download
                            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
                            var client = InitWebClient(request);                            
                            var downloaded = client.DownloadData(request.Url.ToString());
                            var memoryStream = new MemoryStream(downloaded);

                            Console.WriteLine("****** {2} loading hash={0}, filepath={1} - downloaded - saving to file", mHash, filename, threadId);
                            // The file is written before the response is returned; if this throws,
                            // the catch block deletes the partial file so the next request
                            // downloads it again.
                            using (var fs = File.Create(filename))
                            {
                                memoryStream.Seek(0, SeekOrigin.Begin);
                                memoryStream.CopyTo(fs);
                            }

                            // Rewound after the copy so the web view reads the body from the
                            // start.
                            memoryStream.Seek(0, SeekOrigin.Begin);

                            return new WebResourceResponse(mimeType, "utf-8", statusCode, reasonPhrase, headers, memoryStream);                       
                        }

                        Console.WriteLine("****** {2} loading hash={0}, filepath={1} - found, reading from file", mHash, filename, threadId);
                        // The open file stream is handed to the response for the web view to read.
                        var fileStream = File.OpenRead(filename);
                        return new WebResourceResponse(mimeType, "utf-8", statusCode, reasonPhrase, headers, fileStream);
                    }
                }

            }
            catch (Exception e)
            {
                // Logs the elapsed milliseconds and deletes any file at the chosen path, so a bad
                // cache entry is not served again.
                Console.WriteLine("****** {3} {0} exception {1} {2}", filename, sw.ElapsedMilliseconds, e.Message, threadId);                                       
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    Console.WriteLine("****** {1} {0} - file found, deleting", filename, threadId);
                    File.Delete(filename);
                }
            }
            
            if (!string.IsNullOrEmpty(filename))
                Console.WriteLine("****** {1} {0} loading default", filename, threadId);

            return base.ShouldInterceptRequest(view, request);
        }

        /// <summary>
        /// The WebClient type InitWebClient creates, so every download here decodes compressed
        /// bodies.
        /// </summary>
        class RemoteWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = base.GetWebRequest(address) as HttpWebRequest;
                // Matches the "gzip, deflate, br" Accept-Encoding sent in InitWebClient so
                // compressed bodies are decoded before use and caching.
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip | DecompressionMethods.Brotli;
                return request;
            }
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);

            OnPageLoadingFinished();
        }

        /// <summary>
        /// Builds a client with no proxy, Basic credentials "Remote:" plus the MAC as given, and
        /// every header of the web view's own request copied in.
        /// </summary>
        private WebClient InitWebClient(IWebResourceRequest request)
        {
            var client = new RemoteWebClient(){Proxy = null};            
            var bytes = Encoding.ASCII.GetBytes(string.Format("{0}:{1}", RemoteUserId, mMacAddress));            
            client.Headers.Add("Authorization", string.Format("Basic {0}", Convert.ToBase64String(bytes)));
            client.Headers.Add("Accept-Encoding", "gzip, deflate, br");
            foreach (var header in request.RequestHeaders)
            {
                client.Headers.Add(header.Key,header.Value);
            }            
            return client;
        }

        /// <summary>
        /// Both paths are made absolute and the folder gets a trailing separator, so "/a/bc" is not
        /// counted as inside "/a/b". The comparison is ordinal and case-sensitive.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            var fullFolder = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            return System.IO.Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
        }

        /// <summary>
        /// Only .css and .js are recognised; .json and anything else are served as text/plain.
        /// </summary>
        private string GetMimeType(string file)
        {
            var result = "text/plain";

            if (file.EndsWith(".css"))
                result = "text/css";
            else if (file.EndsWith(".js"))
                result = "application/javascript";

            return result;
        }

        /// <summary>
        /// The writer is not disposed because that would close the stream it wraps; the position is
        /// reset so readers start at the first byte.
        /// </summary>
        public Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }    
}
