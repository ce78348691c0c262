/*
 * Outcome of a file scan: success, failure or an abort by the user.
 */
namespace Ellemex.Recode.Helper
{
    public enum FileScanResult
    {
        Success,
        Failure,
        UserAbort
    }
}
