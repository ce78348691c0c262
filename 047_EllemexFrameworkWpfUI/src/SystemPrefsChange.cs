using System;
using System.Windows;
using Microsoft.Win32;
using Ellemex.Framework.UXLibrary.Skins;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// This class ensures that environment changes to the high contrast mode are propagated into skin instances.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class must be instanciated exactly once per AppDomain.
    /// </para>
    /// </remarks>
    internal class SystemPrefsChange : IDisposable
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SystemPrefsChange()
        {
            // The current state is pushed to the skins once at start, so they are correct before
            // any preference event arrives.
            currentHighContrastSetting = GetSystemHCSetting();
            InformUXLibraryHC(currentHighContrastSetting);
            InformUXLibraryColor();
            // SystemEvents is static and holds this instance until Dispose removes the handler.
            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }

        /// <summary>
        /// This method is used to access the shared-memory high contrast setting flag.
        /// </summary>
        /// <returns>True if high contrast mode is enabled.</returns>
        private static bool GetSystemHCSetting()
        {
            return SystemParameters.HighContrast;
        }

        /// <summary>
        /// This method monitors the SystemEvents.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// The high contrast setting will be published to all skins of the UXLibrary.
        /// </remarks>
        private void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            bool newHighContrastSetting = GetSystemHCSetting();
            bool sendMessage = false;
            // The lock makes the read and update of the stored flag atomic, so concurrent events
            // report a change only once.
            lock (this)
            {
                sendMessage = currentHighContrastSetting != newHighContrastSetting;

                currentHighContrastSetting = newHighContrastSetting;
            }

            // Skins are told only about an actual high-contrast transition, not about every
            // preference event.
            if (sendMessage)
            {
                InformUXLibraryHC(newHighContrastSetting);
            }

            // Colour notifications are independent of the high-contrast check and may follow it in
            // the same event.
            if (e.Category == UserPreferenceCategory.Color)
            {
                InformUXLibraryColor();
            }
        }

        /// <summary>
        /// Provides a central method to inform the UXLibrary about a change in high contrast mode.
        /// </summary>
        /// <param name="highContrastEnabled">Flag indicating whether high contrast mode is activated.</param>
        private void InformUXLibraryHC(bool highContrastEnabled)
        {
            Skinning.HighContrastChanged(highContrastEnabled);
        }

        private void InformUXLibraryColor()
        {
            Skinning.SystemColorsChanged();
        }

        #region IDisposable Member

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This implements the IDisposable method Dispose(), but does not follow the standard Dispose pattern in that it
        /// does not call GC.SuppressFinalize(). The finalizer method is not declared
        /// for this type.
        /// </para>
        /// </remarks>
        public void Dispose()
        {
            SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
        }

        #endregion

        private bool currentHighContrastSetting;
    }
}
