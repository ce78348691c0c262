namespace MiniHub.Helper
{
    using System;
    using System.Threading;

    /// <summary>
    /// Tells other processes whether the MiniHub window is active: a named event ("MiniHub.IsActivated"
    /// for this session) is set while it is and reset while it is not. The event lives as long as
    /// this object.
    /// </summary>
    internal sealed class ActivationBroadcastHelper : IDisposable
    {
        private readonly EventWaitHandle isActivated = new EventWaitHandle(false, EventResetMode.ManualReset, "MiniHub.IsActivated");

        public void Broadcast(bool isActive)
        {
            if (isActive)
            {
                isActivated.Set();
            }
            else
            {
                isActivated.Reset();
            }
        }

        public void Dispose()
        {
            isActivated.Dispose();
        }
    }
}
