/*
 * Nine job states; InQueue, not New, is value 0, the default.
 */
namespace Ellemex.Recode.CommonContracts
{
    public enum RecodeJobState
    {
        InQueue,
        InProgress,
        Paused,
        Failed,
        Done,
        Draft,
        Stopped,
        New,
        Canceled
    }
}
