/*
 * Sends one GET with a shared HttpClient and reports only success and the status code through
 * OnOperationCompleted; the answer body is never read. Any exception, including the 30-second
 * timeout, becomes a failure with status 0, and the event is raised once per call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace VELSANIA.Core.DataProvider.Net
{
    public class HttpRequestCompleteEventArgs : EventArgs
    {
        public HttpRequestCompleteEventArgs(bool isSuccess, HttpStatusCode statusCode)
        {
            IsSuccess = isSuccess;
            StatusCode = statusCode;
        }

        public bool IsSuccess { get; private set; }

        /// <summary>The server's status; 0 when no server answered.</summary>
        public HttpStatusCode StatusCode { get; private set; }
    }

    /// <summary>A plain GET whose outcome comes through OnOperationCompleted.</summary>
    public class WaHttpClient
    {
        /// <summary>
        /// One client serves all instances, so connections are reused; its 30-second timeout bounds
        /// each send.
        /// </summary>
        private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public event EventHandler<HttpRequestCompleteEventArgs> OnOperationCompleted;

        public async Task GetAsync(Uri uri, WebHeaderCollection headers, object userState)
        {
            HttpRequestCompleteEventArgs result;
            try
            {
                using (var message = new HttpRequestMessage(HttpMethod.Get, uri))
                {
                    if (headers != null)
                    {
                        foreach (string key in headers.AllKeys)
                        {
                            // Values are copied without validation; a header the request
                            // collection refuses is dropped, because the result of the call is not
                            // checked.
                            message.Headers.TryAddWithoutValidation(key, headers[key]);
                        }
                    }
                    using (var answer = await sClient.SendAsync(message).ConfigureAwait(false))
                    {
                        result = new HttpRequestCompleteEventArgs(answer.IsSuccessStatusCode, answer.StatusCode);
                    }
                }
            }
            catch (Exception)
            {
                result = new HttpRequestCompleteEventArgs(false, 0);
            }
            // Raised outside the try, so an exception thrown by a handler faults the returned task
            // rather than becoming a status-0 result; after ConfigureAwait(false) the handler may
            // run on a thread-pool thread.
            OnOperationCompleted?.Invoke(this, result);
        }
    }
}
