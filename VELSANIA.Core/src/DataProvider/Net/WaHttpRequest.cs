/*
 * Wraps a single HTTP call to a server path. WaHttpRequest builds the address, adds Headers and a
 * JSON body, and sends it on a shared HttpClient. The send is either blocking (Request, Upload) or
 * on a thread-pool task that reports through Completed. A non-success status becomes a
 * WaHttpException carrying the body text, and an expired Timeout becomes a TimeoutException.
 * ToErrorData turns these exceptions into ErrorData codes, and WaHttpResponse keeps the raw body
 * bytes and decodes them as UTF-8 text or JSON on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.DataProvider.Net
{
    /// <summary>The completion of an asynchronous request.</summary>
    public delegate void OnRequestCompleted(object sender, RequestCompletedEventArgs e);

    public class RequestCompletedEventArgs : AsyncCompletedEventArgs
    {
        public RequestCompletedEventArgs(WaHttpResponse response, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            Response = response;
        }

        public WaHttpResponse Response { get; private set; }
    }

    /// <summary>A server answer other than success.</summary>
    public class WaHttpException : Exception
    {
        public WaHttpException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }

    public class WaHttpResponse
    {
        /// <summary>
        /// A null content is treated as no text and gives a zero-length body rather than failing.
        /// </summary>
        public WaHttpResponse(string content, HttpStatusCode statusCode = HttpStatusCode.OK)
            : this(Encoding.UTF8.GetBytes(content ?? string.Empty), statusCode)
        {
        }

        public WaHttpResponse(byte[] bytes, HttpStatusCode statusCode = HttpStatusCode.OK)
        {
            Bytes = bytes;
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>The body as it came, e.g. an image.</summary>
        public byte[] Bytes { get; private set; }

        public string Content
        {
            get { return Encoding.UTF8.GetString(Bytes); }
        }

        public JToken ParseAsJsToken()
        {
            // Throws when the body is not valid JSON; ParseAsJsArray also throws when the top
            // level is not an array.
            return JToken.Parse(Content);
        }

        public JArray ParseAsJsArray()
        {
            return JArray.Parse(Content);
        }
    }

    /// <summary>
    /// One HTTP request to a path of a server, over System.Net.Http; synchronous, or
    /// asynchronous with the Completed event.
    /// </summary>
    public class WaHttpRequest
    {
        /// <summary>
        /// Shared by every request and left without a timeout of its own, because each send gets
        /// its limit from Timeout through a linked token.
        /// </summary>
        private static readonly HttpClient sClient = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Never reset: once CancelAsync has been called, every later send on this instance is
        /// cancelled at once, so a new request needs a new instance.
        /// </summary>
        private readonly CancellationTokenSource mCancel = new CancellationTokenSource();

        public WaHttpRequest(string baseUri, string relativePath)
        {
            Uri uri;
            Uri.TryCreate(baseUri.TrimEnd('/') + "/" + relativePath.TrimStart('/'), UriKind.Absolute, out uri);
            Uri = uri;
            // 120000 ms, two minutes, until a caller sets another value; Machine.CreateRequest
            // does so from the settings.
            Timeout = 120000;
        }

        /// <summary>The address; null when the base is not a server address (the demo mode's requests).</summary>
        public Uri Uri { get; private set; }

        /// <summary>Milliseconds before the request fails with a timeout.</summary>
        public virtual int Timeout { get; set; }

        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public event OnRequestCompleted Completed;

        public virtual WaHttpResponse Request()
        {
            return Send("GET", null);
        }

        public virtual WaHttpRequest RequestAsync(object userToken)
        {
            return SendAsync("GET", null, userToken);
        }

        public virtual WaHttpResponse Upload(string method, string data)
        {
            return Send(method, data);
        }

        public virtual WaHttpRequest UploadAsync(string method, string data, object userToken)
        {
            return SendAsync(method, data, userToken);
        }

        public virtual void CancelAsync()
        {
            mCancel.Cancel();
        }

        private WaHttpRequest SendAsync(string method, string data, object userToken)
        {
            // Send runs on a thread-pool task while this instance is returned at once; Completed
            // is raised on that task's thread.
            Task.Run(() =>
            {
                WaHttpResponse response = null;
                Exception error = null;
                try
                {
                    response = Send(method, data);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // Checked after Send returns. A CancelAsync that arrives after a finished request
                // still reports it as cancelled, dropping the error but keeping any response.
                var cancelled = mCancel.IsCancellationRequested;
                Completed?.Invoke(this, new RequestCompletedEventArgs(response, cancelled ? null : error, cancelled, userToken));
            });
            return this;
        }

        private WaHttpResponse Send(string method, string data)
        {
            using (var message = new HttpRequestMessage(new HttpMethod(method), Uri))
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(mCancel.Token))
            {
                foreach (var header in Headers)
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (data != null)
                {
                    message.Content = new StringContent(data, Encoding.UTF8, "application/json");
                }
                // The linked source fires on either CancelAsync or this timer; for example,
                // Timeout 5000 cancels the send after five seconds.
                timeout.CancelAfter(Timeout);
                try
                {
                    using (var answer = sClient.SendAsync(message, timeout.Token).GetAwaiter().GetResult())
                    {
                        // The body is read before the status is checked, so that a failure answer
                        // can carry the server's text as the exception message.
                        var bytes = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!answer.IsSuccessStatusCode)
                        {
                            throw new WaHttpException(answer.StatusCode, Encoding.UTF8.GetString(bytes));
                        }
                        return new WaHttpResponse(bytes, answer.StatusCode);
                    }
                }
                catch (OperationCanceledException) when (!mCancel.IsCancellationRequested)
                {
                    // Reached only when the timer fired: the filter lets a cancellation that
                    // CancelAsync asked for pass on as an OperationCanceledException. HttpClient's
                    // TaskCanceledException is caught here too, since it derives from
                    // OperationCanceledException.
                    throw new TimeoutException(Uri.ToString());
                }
            }
        }

        /// <summary>The error data of a failed request.</summary>
        public static ErrorData ToErrorData(Exception error)
        {
            // Maps by exception type: a 401 means a failed login, and any other status a failed
            // request from the server (e.g. 503 gives API_CALLBACK_ERROR_REQUEST_FAILED with
            // origin SERVER). Timeouts and transport failures count as connection errors, and
            // anything else, such as a JSON parse error, as an application error.
            var http = error as WaHttpException;
            if (http != null)
            {
                return http.StatusCode == HttpStatusCode.Unauthorized
                    ? new ErrorData((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_LOGIN_FAILURE, ErrorOrigin.SERVER, http.Message)
                    : new ErrorData((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_REQUEST_FAILED, ErrorOrigin.SERVER, http.Message);
            }
            if (error is TimeoutException)
            {
                return new ErrorData((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_TIMEOUT, ErrorOrigin.CONNECTION, error.Message);
            }
            if (error is HttpRequestException)
            {
                return new ErrorData((int)ExecutionErrorCodeGeneralCallback.GENERAL_CALLBACK_ERROR_CONNECTION_FAILED, ErrorOrigin.CONNECTION, error.Message);
            }
            return new ErrorData((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_REQUEST_FAILED, ErrorOrigin.APPLICATION, error.Message);
        }
    }
}
