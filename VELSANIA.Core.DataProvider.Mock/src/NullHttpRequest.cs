/*
 * Overrides WaHttpRequest so that no overridden operation does network work: Request returns null,
 * Upload returns an empty NullHttpResponse, and the async calls return this instance.
 */
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Mock
{
    public class NullHttpRequest : WaHttpRequest
    {
		public override int Timeout { get; set; }

		public NullHttpRequest(string baseUri, string relativePath)
			: base(baseUri, relativePath)
        {
            // do nothing
		}

        public override WaHttpResponse Request()
        {
            // Callers must handle a null response here, unlike Upload, which returns an object.
            return null;
        }

        public override WaHttpRequest RequestAsync(object userToken)
        {
            // Returning this lets callers keep a request reference even though nothing starts.
            return this;
        }

        public override void CancelAsync()
        {
            // Do nothing...
        }

        public override WaHttpResponse Upload(string method, string data)
        {
            return new NullHttpResponse(string.Empty);
        }

        public override WaHttpRequest UploadAsync(string method, string data, object userToken)
        {
            return this;
        }
    }
}
