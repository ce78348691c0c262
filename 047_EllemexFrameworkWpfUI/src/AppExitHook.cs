using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// The application exit point.
    /// </summary>
    /// <remarks>
    /// This code will be executed when the application is shut down.
    /// </remarks>
    internal class AppExitHook
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public AppExitHook()
        {
            Logger.Debug("Entered exit hook for Wpf.UI");

            // The handler is null when monitoring was never enabled or the startup hook did not
            // get an application.
            if (GlobalObjects.HighContrastModeRecognition != null)
            {
                Logger.Debug("HighContrastModeRecognition handler exists, disposing");
                GlobalObjects.HighContrastModeRecognition.Dispose();
                // Clearing the reference makes a repeated exit hook a no-op instead of a second
                // Dispose.
                GlobalObjects.HighContrastModeRecognition = null;
            }
            else
            {
                Logger.Debug("HighContrastModeRecognition handler does not exist");
            }

            Logger.Debug("Exited exit hook for Wpf.UI");
        }
    }
}
