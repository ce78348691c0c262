/*
 * Hosts media playback in a user control. On Loaded it takes the playback view model from
 * PlaybackModel, hands it the rendering surface container, makes it the DataContext, activates it
 * and restores volume and mute from the application settings. While loaded, CurrentlyPlayingTitle
 * changes and root size changes resize the content grid so the video keeps its aspect ratio above
 * the player controls. On Unloaded it deactivates the model, writes volume and mute back to the
 * settings, and queues stopping playback and clearing the surface on the dispatcher.
 * PlayerControlBD takes its model from Locator.Instance.BDPlaybackVM.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;
using System.Windows.Interop;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Control to display the media player with its rendering surface and playback controls
    /// </summary>
    public partial class PlayerControl : UserControl
    {
        #region DependencyProperty definitions

        /// <summary>
        /// DependencyProperty definition for setting the MediaSource
        /// </summary>
        public static readonly DependencyProperty MediaSourceProperty =
            DependencyProperty.Register("MediaSource", typeof(IMediaSource), typeof(PlayerControl));

        /// <summary>
        /// DependencyProperty definition to select if the played source contains audio only
        /// </summary>
        public static readonly DependencyProperty IsAudioOnlyProperty =
            DependencyProperty.Register("IsAudioOnly", typeof(bool), typeof(PlayerControl),
            new UIPropertyMetadata(false));

        #endregion

        #region constructor
        /// <summary>
        /// Runs once, before the first PlayerControl instance is created.
        /// </summary>
        static PlayerControl()
        {
            DesignerSupport.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the PlayerControl class
        /// </summary>
        public PlayerControl()
        {
            InitializeComponent();
        }

        #endregion


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer no view model is wired up, so all playback setup is skipped.
            if(DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            MasterPlaybackVM playback_vm = PlaybackModel;
            if(playback_vm != null)
            {
                Logger.Debug("Switch back to Default Rendering mode for D3DImage playback");

                HwndSource source = (HwndSource)PresentationSource.FromDependencyObject(Application.Current.MainWindow);

                // Version 6.1 is Windows 7; only there is the main window's render mode set to
                // Default before D3DImage rendering is selected.
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                {
                    // Windows 7
                    source.CompositionTarget.RenderMode = RenderMode.Default;
                }

                playback_vm.RenderingTargetType = RenderingTargetType.D3DImage;
                playback_vm.SetRenderingSurfaceContainer(renderingSurfaceContainer);

                // XAML bindings inside the control resolve against the playback view model from
                // here on.
                DataContext = playback_vm;
                // Paired with the removal in UserControl_Unloaded, so each load and unload cycle
                // keeps a single subscription.
                playback_vm.PropertyChanged += OnPlaybackViewModelPropertyChanged;
                playback_vm.Activate(true);
                MediaSource = playback_vm.MediaSource;
                IsAudioOnly = MediaSource.SourceType == MediaSourceType.AudioFile;
                // Restores the values that UserControl_Unloaded stored, so volume and mute carry
                // over between loads.
                playback_vm.Volume = Properties.Settings.Default.Options.Playback.Volume;
                playback_vm.Mute = Properties.Settings.Default.Options.Playback.Mute;
            }
            else
            {
                Logger.Debug("Video rendering is broken. Is the DataContext set to an IPlaybackViewModel ?");
            }

            // Runs even without a view model, using the control's current laid-out size.
            ResizeToBestFit(new Size(this.ActualWidth, this.ActualHeight));
        }

        void OnPlaybackViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "CurrentlyPlayingTitle")
            {
                ResizeToBestFit(new Size(this.ActualWidth, this.ActualHeight));
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if(DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Queued to the dispatcher, so stopping playback and clearing the surface happen after
            // this handler returns, after the deactivation and settings save below.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                MasterPlaybackVM playback = PlaybackModel;
                if(playback != null)
                {
                    playback.StopCurrentPlayback();
                    playback.InvalidateRenderingSurfaceContainer();
                }
                renderingSurfaceContainer.Children.Clear();                
            }));

            if(PlaybackModel != null)
            {
                PlaybackModel.Activate(false); ;
                PlaybackModel.PropertyChanged -= OnPlaybackViewModelPropertyChanged;
                Properties.Settings.Default.Options.Playback.Volume = PlaybackModel.Volume;
                Properties.Settings.Default.Options.Playback.Mute = PlaybackModel.Mute;
            }
        }

        /// <summary>
        /// Looks up the current job on the dispatcher; only a MediaContentJobVM with a non-null
        /// MediaSource starts playback on the playback model.
        /// </summary>
        void StartPlayback()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                MediaContentJobVM mediaJob = Locator.Instance.MasterVM.CurrentJobViewModel as MediaContentJobVM;
                if(mediaJob != null && mediaJob.MediaSource != null)
                {
                    MasterPlaybackVM playbackVM = (MasterPlaybackVM)PlaybackModel;
                    if(playbackVM != null)
                    {
                        playbackVM.StartPlayback(mediaJob.MediaSource, true);
                    }
                }
            }));
        }

        /// <summary>
        /// Gets the playback model.
        /// </summary>
        /// <value>The playback model.</value>
        protected virtual MasterPlaybackVM PlaybackModel
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="MediaSource"/>
        /// </summary>
        public IMediaSource MediaSource
        {
            get { return (IMediaSource)GetValue(MediaSourceProperty); }
            set { SetValue(MediaSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the is audio only.
        /// </summary>
        /// <value>
        /// The is audio only.
        /// </value>
        public bool IsAudioOnly
        {
            get { return (bool)GetValue(IsAudioOnlyProperty); }
            set { SetValue(IsAudioOnlyProperty, value); }
        }

       /// <summary>
       /// Resizes to best fit.
       /// </summary>
       /// <param name="maxSize">The max size.</param>
        void ResizeToBestFit(Size maxSize)
        {
            // Example: with maxSize 800x600, controls 300 wide and 50 high plus a 10 high slider,
            // width is 800 and the video area height is max(600-60, 60) = 540.
            double playerControlsWidth = playerControls.ActualWidth;
            double playerControlsHeight = playerControls.ActualHeight + positionSlider.DesiredSize.Height;
            double width = Math.Max(maxSize.Width, playerControlsWidth);
            // The video area is what remains below maxSize after the controls, but never less than
            // the controls' own height.
            double height = Math.Max(maxSize.Height - playerControlsHeight, playerControlsHeight);
            // Nothing is resized while the size is still zero, as it is before layout.
            if(height <= 0 || width <= 0)
            {
                return;
            }

            // Audio-only sources use this fixed ratio of 4.0; for video, a missing stream leaves
            // the grid size unchanged.
            double aspectRatio = 4.0;
            if(!IsAudioOnly)
            {
                // Item-based MultiFile jobs do not set the CurrentlyPlayingTitle 
                // property of the PlaybackVM. Hence, we get the first media item:
                IVideoStream videoStream = null;

                IMediaItem mediaItem = PlaybackModel.CurrentlyPlayingTitle;
                if (mediaItem == null)
                {
                    mediaItem = MediaSource.Descendants().Where(t => t is IMediaItem).Select(t => t as IMediaItem).FirstOrDefault();
                }
                if (mediaItem != null)
                {
                    videoStream = mediaItem.Descendants().Where(t => t is IVideoStream).Select(t => t as IVideoStream).FirstOrDefault();
                }

                if(videoStream != null)
                {
                    aspectRatio = videoStream.AspectRatio;
                    if(aspectRatio <= 0)
                    {
                        // Falls back to pixel dimensions, e.g. 1920 / 1080 = 1.778.
                        aspectRatio = (double)videoStream.VideoResolution.Horizontal / (double)videoStream.VideoResolution.Vertical;
                    }
                }
                else
                {
                    return;
                }
            }

            double currentAspectRatio = width / height;

            // Wider than the video: width is derived from height. Example at 1200x600 with ratio
            // 1.778 gives 540 * 1.778 = 960, and a height of 540 + 60 = 600.
            if(currentAspectRatio > aspectRatio)
            {
                double desiredWidth = height * aspectRatio;
                // Width never drops below the controls' width and never exceeds maxSize.Width.
                contentGrid.Width = Math.Max(playerControlsWidth, Math.Min(maxSize.Width, desiredWidth));
                contentGrid.Height = height + playerControlsHeight;
            }
            else
            {
                // Taller than the video: height is derived from width. With the 800x540 example,
                // 800 / 1.778 = 450, so height becomes min(60 + 450, 600) = 510 and width stays
                // 800.
                double desiredHeight = width / aspectRatio;
                contentGrid.Height = Math.Min(playerControlsHeight + desiredHeight, maxSize.Height);
                contentGrid.Width = width;
            }
        }

        private void root_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Uses the new size directly, because ActualWidth and ActualHeight may not be updated
            // yet.
            ResizeToBestFit(e.NewSize);
        }
    }

    public class PlayerControlBD : PlayerControl
    {
        protected override MasterPlaybackVM PlaybackModel
        {
            get
            {
                return Locator.Instance.BDPlaybackVM;
            }
        }
    }
}
