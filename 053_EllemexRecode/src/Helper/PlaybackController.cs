/*
 * Abstract base for media playback controllers that exposes playback state (stopped, playing,
 * paused, starting, error, current item) as WPF dependency properties, so bound UI updates when a
 * subclass changes them. Every constructor ends in the single-argument one, which sets the
 * rendering target, marks the controller stopped and captures the master view model from the
 * locator. Pause changes on any instance are forwarded to one static event through the
 * property-changed callback. Subclasses must supply SpeedCycle and may override FrameRate,
 * PowerManagementMode, OnPositionChanged and Dispose(bool); disposal follows the standard pattern,
 * with the finalizer routing to Dispose(false).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ellemex.Recode.ViewModels;
using System.Windows;
using System.Windows.Input;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Base class for playback controllers, this mainly supports multiple playback instances.
    /// </summary>
    public abstract class PlaybackController : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Read once during construction, so it holds whatever MasterVM the locator returned at
        /// that moment.
        /// </summary>
        private MasterVM mainViewModel;

        #region DependencyProperties
        /// <summary>Is stopped property, we will notify our UI to update its state on-fly.</summary>
        public static readonly DependencyProperty IsStoppedProperty = DependencyProperty.Register(
                    "IsStopped",
                    typeof(Boolean), typeof(PlaybackController)
        );

        /// <summary>Whether we are playing.</summary>
        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register(
            "IsPlaying",
            typeof(Boolean), typeof(PlaybackController)
        );



        /// <summary>Whether a media handler is to suspend playback or not.</summary>
        public static readonly DependencyProperty IsPausedProperty =
            DependencyProperty.Register("IsPaused",
                                        typeof(Boolean), typeof(PlaybackController),
                                        new PropertyMetadata(IsPaused_Changed)
                                        );

        /// <summary>Wheter we are starting (i.e. are between started and playing states).</summary>
        /// <remarks>
        /// This is necessary to retain time information in UI, while the engine is starting up.
        /// </remarks>
        public static readonly DependencyProperty IsStartingProperty =
            DependencyProperty.Register("IsStarting",
                                        typeof(Boolean), typeof(PlaybackController));



        /// <summary>If the player gets into error state, this property should be
        /// set to reflect it.</summary>
        public static readonly DependencyProperty IsInErrorStateProperty =
            DependencyProperty.Register("IsInErrorState", 
                                        typeof(Boolean), typeof(PlaybackController));


        /// <summary>Controller's CurrentItem property</summary>
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", 
                                        typeof(IMediaSource), typeof(PlaybackController));
        #endregion DependencyProperties

        #region EventHandlers
        /// <summary>This is something that only our UI should know about.</summary>
        static EventHandler isPausedChanged;
        /// <summary>
        /// Static, so one subscription hears pause changes from every controller instance; the
        /// sender tells which one changed, and handlers stay referenced until removed.
        /// </summary>
        public static event EventHandler IsPausedChanged
        {
            add { isPausedChanged += value; }
            remove { isPausedChanged -= value; }
        }
        #endregion EventHandlers

        /// <summary>
        /// Each concrete controller must provide this sequence; the base class never reads it
        /// itself.
        /// </summary>
        protected abstract IEnumerable<double> SpeedCycle { get; }

        /// <summary>If anyone is intrested, we could provide notification about pausing</summary>
        static void IsPaused_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this only when the effective value of IsPaused actually changes; with no
            // subscribers it does nothing.
            if (isPausedChanged != null)
                isPausedChanged(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Chains to the single-argument constructor with WinHandle, leaving DefaultRenderingMode
        /// as Undefined.
        /// </summary>
        protected PlaybackController()
            : this(RenderingTargetType.WinHandle) { }

        protected PlaybackController(RenderingTargetType renderTarget, PlayerRenderingMode renderMode)
            : this(renderTarget)
        {
            DefaultRenderingMode = renderMode;
        }

        protected PlaybackController(RenderingTargetType mode)
        {
            DefaultRenderingMode = PlayerRenderingMode.Undefined;
            RenderingTarget = mode;
            // The other state flags start false, the default for Boolean properties registered
            // without metadata; only IsStopped starts true.
            IsStopped = true;
            mainViewModel = Locator.Instance.MasterVM;
        }

        public bool IsStopped
        {
            // Like every dependency property accessor here, this must run on the thread that
            // created the controller.
            get { return (Boolean)GetValue(IsStoppedProperty); }
            set { SetValue(IsStoppedProperty, value); }
        }

        public bool IsPlaying
        {
            get { return (Boolean)GetValue(IsPlayingProperty); }
            // Only subclasses may change IsPlaying; outside code can only read or bind to it.
            protected set
            {
                SetValue(IsPlayingProperty, (Object)value);
            }
        }   


        public bool IsPaused {
            get { return (Boolean)GetValue(IsPausedProperty); }
            // Setting a different value raises the static IsPausedChanged event through
            // IsPaused_Changed.
            set { SetValue(IsPausedProperty, value); }
        }

        public bool IsStarting
        {
            get { return (Boolean)GetValue(IsStartingProperty); }
            set { SetValue(IsStartingProperty, value); }
        }

        public bool IsInErrorState
        {
            get { return (Boolean)GetValue(IsInErrorStateProperty); }
            set { SetValue(IsInErrorStateProperty, value); }
        }

        public virtual double FrameRate
        {
            // Base value 0 applies to any controller that does not override it.
            get { return 0; }
        }

        bool isPlayEnabled = true;
        public bool IsPlayEnabled
        {
            get { return isPlayEnabled; }
            set
            {
                // The guard skips requerying when the value is unchanged; on a real change, WPF
                // commands re-evaluate CanExecute so buttons bound to them update.
                if (this.isPlayEnabled != value)
                {
                    this.isPlayEnabled = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// Fixed at construction; the private setter prevents later changes.
        /// </summary>
        public RenderingTargetType RenderingTarget { get; private set; }
        protected PlayerRenderingMode DefaultRenderingMode { get; set; }
        /// <summary>
        /// Stays false unless a subclass sets it.
        /// </summary>
        public bool CanSuspend  { get; protected set; }
        public IMediaSource CurrentItem
        {
            get { return (IMediaSource)GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        #region Hook for SubClasses to ge notified when something is changed
        /// <summary>
        /// Empty by default, so subclasses override only if they need position notifications.
        /// </summary>
        protected virtual void OnPositionChanged() { }
        #endregion


        public virtual PowerManagementModes PowerManagementMode
        {
            // Base default of None applies unless a subclass overrides it.
            get { return PowerManagementModes.None; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization stops the finalizer from later calling Dispose(false) on an
            // already disposed object.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool releaseManagedResources)
        {
            // False arrives only from the finalizer in this class, meaning the controller was
            // collected without Dispose being called.
            if (!releaseManagedResources)
                this.ObjectNotDisposedError();
        }

        ~PlaybackController()
        {
            // Passes false so Dispose(bool) knows managed objects may already be finalized.
            Dispose(false);
        }

        #endregion

    }
}
