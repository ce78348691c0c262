/*
 * Signals a named event tied to the current process id, so whatever waits on that event can close
 * the splash screen. Every failure is ignored.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Ellemex.Framework.Toolkit
{
    public static class SplashScreenCommunication
    {
        private static EventWaitHandle splashScreenEvent;

        public static void HideSplashScreen()
        {
            try
            {
                // Creates the auto-reset event or opens it if it already exists, then sets it,
                // which releases one waiting thread and resets the event.
                splashScreenEvent = new EventWaitHandle(false, EventResetMode.AutoReset, getEventName());
                splashScreenEvent.Set();
            }
            catch (IOException)
            { }//ignored, nothing to inform
            catch (UnauthorizedAccessException)
            { }//ignored, nothing to inform
            catch (WaitHandleCannotBeOpenedException)
            { }//ignored, nothing to inform
            catch (ArgumentException)
            { }//ignored, nothing to inform
        }

        private static string getEventName()
        {
            using (Process module = Process.GetCurrentProcess())
            {
                int pid = module.Id;
                // The Local\ prefix keeps the name within the current session, and the process id
                // makes it differ per running process.
                var eventName = "Local\\Ellemex.Framework.Bootstrapper.Close.pid:" + pid.ToString(CultureInfo.InvariantCulture);
                return eventName;
            }
        }
    }
}
