/*
 * Outcomes of a request; BaseEventArgs counts both failure values as an error.
 */
namespace Common.Data
{
    public enum ResultState
    {
        Succeeded,
        Failed,
        FailedOverRetryCount,
        Cancelled
    }
}
