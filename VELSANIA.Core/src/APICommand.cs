using System;
using System.Threading;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Error;

namespace VELSANIA.Core
{
    /// <summary>The outcome of an APICommand.</summary>
    public class CommandResult
    {
        public WaHttpResponse Value { get; set; }

        public bool IsCancelled { get; set; }

        public ErrorData Error { get; set; }

        public bool IsSuccess
        {
            get { return !IsCancelled && Error == null; }
        }
    }

    /// <summary>
    /// One request to the server: Execute starts it (APICall), waits for its completion
    /// (HandleOnCompleted) and then parses the answer (ParseResult).
    /// </summary>
    public abstract class APICommand
    {
        private readonly ManualResetEventSlim mCompleted = new ManualResetEventSlim();

        private object mRequest;

        public string APIName { get; set; }

        public CommandResult Result { get; private set; } = new CommandResult();

        protected virtual bool ShouldExecute()
        {
            return true;
        }

        /// <summary>Starts the request and returns its handle, which Cancel cancels.</summary>
        protected abstract object APICall();

        protected virtual void ParseResult()
        {
        }

        /// <summary>Runs the command once; a cancel that came before it began stands, and it does not start.</summary>
        public void Execute()
        {
            if (Result.IsCancelled || !ShouldExecute())
            {
                return;
            }
            try
            {
                mRequest = APICall();
                if (mRequest == null && !mCompleted.IsSet)
                {
                    throw new InvalidOperationException(APIName + ": no request");
                }
                mCompleted.Wait();
                if (Result.IsSuccess)
                {
                    ParseResult();
                }
            }
            catch (Exception ex)
            {
                Result.Error = WaHttpRequest.ToErrorData(ex);
            }
        }

        public void HandleOnCompleted(object sender, RequestCompletedEventArgs e)
        {
            Result.Value = e.Response;
            Result.IsCancelled |= e.Cancelled;
            if (e.Error != null)
            {
                Result.Error = WaHttpRequest.ToErrorData(e.Error);
            }
            mCompleted.Set();
        }

        public void Cancel()
        {
            Result.IsCancelled = true;
            if (mRequest != null)
            {
                CoreManager.Instance.Machine.CancelRequest(mRequest);
            }
            mCompleted.Set();
        }
    }
}
