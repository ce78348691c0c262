// Stands in for the native burn engine (BurnAPILib): the progress of an erase. Its thread steps the
// progress from 0 to 100 over EraseSeconds and then blanks the virtual recorder's disc.
namespace BurnAPILib
{
    using System;
    using System.Threading;

    public class EraseProgress : ISimpleProgress
    {
        internal const uint EraseSeconds = 1;
        private const int Steps = 10;

        private readonly Thread thread;
        private volatile bool abort;
        private volatile int percent;
        private BurnAPILib_BurnError finalError;

        /// <param name="startError">why the erase can't begin, or NoError</param>
        /// <param name="blank">blanks the disc at the end</param>
        internal EraseProgress(BurnAPILib_BurnError startError, Action blank)
        {
            finalError = startError;
            thread = new Thread(() => Run(blank)) { IsBackground = true, Name = "EraseProgress" };
            thread.Start();
        }

        private void Run(Action blank)
        {
            if (finalError != BurnAPILib_BurnError.BurnAPI_NoError)
                return;
            for (int step = 1; step <= Steps; step++)
            {
                Thread.Sleep((int)EraseSeconds * 1000 / Steps);
                if (abort)
                {
                    finalError = BurnAPILib_BurnError.BurnAPI_Aborted;
                    return;
                }
                if (step == Steps)
                    blank();
                percent = step * 100 / Steps;
            }
        }

        public bool CanAbort()
        {
            return true;
        }

        public void Abort()
        {
            abort = true;
        }

        public double GetProgress()
        {
            return percent;
        }

        public bool WaitForThreadEnd(uint TimeoutVal)
        {
            return thread.Join(TimeoutVal >= int.MaxValue ? Timeout.Infinite : (int)TimeoutVal);
        }

        public BurnAPILib_BurnError GetFinalError()
        {
            return finalError;
        }
    }
}
