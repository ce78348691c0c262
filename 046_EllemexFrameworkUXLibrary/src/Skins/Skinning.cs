namespace Ellemex.Framework.UXLibrary.Skins {
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;
    using Ellemex.Framework.Toolkit;

    /// <summary>
    /// Base class (static) for skin-specific functions.
    /// </summary>
    public static class Skinning {
        #region delegates and events
        /// <summary>
        /// Both events start with a no-op handler, so firing never meets a null delegate, even
        /// after every subscriber has been removed.
        /// </summary>
        private static EventHandler<SkinChangedEventArgs> _skinChangedEvent = ((sender, e) => { });
        private static EventHandler<SkinChangingEventArgs> _skinChangingEvent = ((sender, e) => { });
        #endregion delegates and events

        /// <summary>
        /// Holds all installed providers.
        /// This can be the case for additional skins in components and such.
        /// </summary>
        internal static List<ISkinPartProvider> SkinPartProviders = new List<ISkinPartProvider>();

        /// <summary>
        /// Holds all skins (both built-in and installed).
        /// </summary>
        private static ConcreteSkins skins = new ConcreteSkins();

        #region Dispatcher-related stuff
        private static Dispatcher _dispatcher;

        /// <summary>
        /// Checks whether the current thread is the UI thread.
        /// </summary>
        /// <returns>If the current thread is the UI thread.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool CheckAccess() {
            // _dispatcher belongs to the thread that first touched Skinning. Every access check
            // compares the calling thread against it.
            return _dispatcher.CheckAccess();
        }

        /// <summary>
        /// Verifies the current thread is the correct thread.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void VerifyAccess() {
            _dispatcher.VerifyAccess();
        }

        /// <summary>Gets the Dispatcher this manager is associated with.</summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static Dispatcher Dispatcher {
            get {
                return _dispatcher;
            }
        }
        #endregion Dispatcher-related stuff

        /// <summary>
        /// Initializes static members of the <see cref="Skinning"/> class.
        /// </summary>
        static Skinning() {
            // This must come before ActiveSkin is assigned, because the ActiveSkin setter calls
            // VerifyAccess on it. The thread that first uses Skinning becomes the only thread
            // allowed to use the checked members.
            _dispatcher = Dispatcher.CurrentDispatcher;

            // The active skin defaults to the default skin
            ActiveSkin =  skins.DefaultSkin;
        }

        /// <summary>
        /// Gets the currently active skinned resources.
        /// </summary>
        public static SkinnedResourceDictionary CurrentResources {
            get {
                // Unlike ActiveSkin, this getter does no thread check.
                return skins.CurrentResources;
            }
        }

        /// <summary>
        /// Creates a skinned version of Window.
        /// </summary>
        /// <returns></returns>
        public static Window CreateToolWindow() {
            try {
                return new Controls.ToolWindow();
            }
            catch (Exception ex) {
                // Any failure while constructing the window surfaces as FrameworkException, with
                // the original exception kept as the inner one.
                throw new FrameworkException("Can't create ToolWindow", ex);
            }
        }

        /// <summary>
        /// Returns a list of all available skins.
        /// </summary>
        public static IEnumerable<ISkinInfo> AvailableSkins {
            get {
                return skins.AvailableSkins;
            }
        }

        /// <summary>
        /// Gets or sets the active skin at the top level.
        /// </summary>
        public static ISkinInfo ActiveSkin {
            get {
                VerifyAccess();
                return CurrentResources.Skin;
            }

            set {
                VerifyAccess();
                CurrentResources.Skin = value;
            }
        }

        /// <summary>
        /// Applies a skin to a given FrameworkElement instance.
        /// This will leave any other FrameworkElement instances unskinned (although some properties might be set).
        /// </summary>
        /// <param name="fe">The instance to skin.</param>
        /// <param name="skin">The skin to be applied.</param>
        public static void ApplySkinAt(FrameworkElement fe, ISkinInfo skin) {
            // A new wrapper is made for each call. Only fe receives the skin, and other elements
            // keep whatever they had.
            var sfe = new SkinnedFrameworkElement(fe);
            sfe.ActivateSkin(skin);
        }
        
        /// <summary>
        /// Returns the locally assigned skin, if there is one.
        /// </summary>
        /// <param name="fe">The element to retrieve the skin from.</param>
        /// <returns></returns>
        public static ISkinInfo GetLocalSkinAt(FrameworkElement fe) {
            var sfe = new SkinnedFrameworkElement(fe);
            var ret = sfe.GetOwnSkin();
            return ret;
        }

        /// <summary>
        /// The high contrast mode has been changed. If our active skin is a WindowsTheme-compatible one, we need to re-apply it to be able to detect 
        /// any changes.
        /// </summary>
        public static void HighContrastChanged(bool isHighContrast) {
            VerifyAccess();
            skins.HiContrastChanged(isHighContrast);
        }

        /// <summary>
        /// If our active skin is a System Colors type, we need to re-apply the settings from the system.
        /// </summary>
        public static void SystemColorsChanged() {
            VerifyAccess();
            skins.SystemColorsChanged();
        }

        /// <summary>
        /// Returns the skin with the given name.
        /// </summary>
        /// <param name="skinName"></param>
        /// <returns></returns>
        public static ISkinInfo GetSkin(string skinName) {
            VerifyAccess();
            // The first match wins, compared case-insensitively with the invariant culture, so
            // "Dark" finds a skin named "DARK". A null or unmatched name ends in
            // ArgumentException.
            foreach (ISkinInfo si in AvailableSkins) {
                if (si.Name.Equals(skinName, StringComparison.InvariantCultureIgnoreCase)) {
                    return si;
                }
            }

            throw new ArgumentException("Skin with the given name not found", "skinName");
        }

        /// <summary>
        /// Gets the default skin for this application version.
        /// </summary>
        public static ISkinInfo DefaultSkin {
            get {
                VerifyAccess();
                return skins.DefaultSkin;
            }
        }

        /// <summary>
        /// Gets the NullSkin; specifically used in UI Designers to have a skin by default. !!! Not intended for app usage !!!
        /// </summary>
        public static ISkinInfo NullSkin {
            get {
                VerifyAccess();
                return skins.NullSkin;
            }
        }

        // this function installs a skin part provider, which will be asked if the loading of skin resources is requested
        public static void AddSkinPartProvider(ISkinPartProvider spp) {
            // There is no thread check and no duplicate check here, so adding the same provider
            // twice lists it twice.
            SkinPartProviders.Add(spp);
        }

        #region Routed Event Definitions

        /// <summary>
        /// Allows notification that a skin was changed.
        /// </summary>
        public static event EventHandler<SkinChangedEventArgs> SkinChangedEvent {
            add {
                // Subscribing and unsubscribing are limited to the Skinning thread, the same as
                // firing.
                VerifyAccess();
                _skinChangedEvent += value;
            }

            remove {
                VerifyAccess();
                _skinChangedEvent -= value;
            }
        }

        /// <summary>
        /// Allows notification that a skin is about to be changed.
        /// </summary>
        public static event EventHandler<SkinChangingEventArgs> SkinChangingEvent {
            add {
                VerifyAccess();
                _skinChangingEvent += value;
            }

            remove {
                VerifyAccess();
                _skinChangingEvent -= value;
            }
        }
        #endregion

        #region internal skin stuff
        internal static void FireSkinChangedEvent(SkinChangedEventArgs e) {
            VerifyAccess();
            try {
                // Handlers run in subscription order with skins as the sender. The first exception
                // stops the remaining handlers and is rethrown wrapped in
                // SkinChangeHandlerException.
                _skinChangedEvent(skins, e);
            }
            catch (Exception ex) {
                throw new SkinChangeHandlerException(ex);
            }
        }

        internal static void FireSkinChangingEvent(SkinChangingEventArgs e) {
            VerifyAccess();
            try {
                // Same rule as for the changed event: a failing handler stops the rest and is
                // wrapped in SkinChangeHandlerException.
                _skinChangingEvent(skins, e);
            }
            catch (Exception ex) {
                throw new SkinChangeHandlerException(ex);
            }
        }
        #endregion internal skin stuff
    }
}
