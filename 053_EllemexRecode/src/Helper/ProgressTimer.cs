/*
 * A System.Timers.Timer that starts at a pending interval and can be switched to a shorter
 * progress interval. ProgressMode tells the Elapsed handler whether that switch has already
 * happened.
 */
using System.Timers;

using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Ellemex.Recode.Helper
{
    internal class ProgressTimer : Timer
    {
        public bool ProgressMode { get; private set; }
        public ProgressTimer(int PendingTimeout, ElapsedEventHandler OnTimeOut)
        {
            ProgressMode = false;
            this.Interval = PendingTimeout;
            this.Elapsed += OnTimeOut;
        }

        public void SwithToProgressMode(int ProgressTimeout)
        {
            ProgressMode = true;
            this.Interval = ProgressTimeout;
        }
    }
}
