using System.Windows.Threading;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    internal static class DispatcherTimerExtensions
    {
        /// <summary>
        /// Starts the timer's interval again from now (a running timer is stopped first).
        /// </summary>
        public static void Restart(this DispatcherTimer timer)
        {
            timer.Stop();
            timer.Start();
        }
    }
}
