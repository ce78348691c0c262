// Stands in for the native burn engine's interop (BurnAPILib): the progress of an erase.
namespace BurnAPILib
{
    /// <summary>
    /// Progress of an erase; like IBurnProgress, the final error is meaningful once the thread ended.
    /// </summary>
    public interface ISimpleProgress
    {
        bool CanAbort();
        void Abort();
        /// <summary>
        /// The progress from 0 to 100.
        /// </summary>
        double GetProgress();
        bool WaitForThreadEnd(uint TimeoutVal);
        BurnAPILib_BurnError GetFinalError();
    }
}
