namespace Ellemex.Recode.Views
{
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;
  using System.Windows.Controls;
  using Ellemex.Framework.Toolkit;
  using Ellemex.Recode.CommonContracts;
  using Ellemex.Recode.Helper;
  using Ellemex.Recode.ViewModels;
  using Ellemex.Recode.Properties;

  /// <summary>
  /// This class is the GUI for a common video player. It plays back content from a file given by the caller.
  /// To use this playback control, just instantiate it in your container view's XAML and use a
  /// binding to give it a reference to the view-model used to model the media to be played back in a
  /// standard MVVM manner. Your view-model should be a MasterPlaybackVM. The file contained in the 'MediaSource'
  /// property of the view-model will then playback in the GUI.
  /// </summary>
  public partial class PlaybackView
  {
    // IsAudioOnly Dependency Property part
    public static readonly DependencyProperty IsAudioOnlyProperty =
      DependencyProperty.Register("IsAudioOnly", typeof(bool), typeof(PlaybackView), new UIPropertyMetadata(false));

    static PlaybackView()
    {
      // Initialize the design-mode skip list
      DesignerSupport.Initialize();
    }

    public PlaybackView()
    {
      this.InitializeComponent();
      this.Loaded += this.self_Loaded;
      this.Unloaded += this.self_Unloaded;
    }

    /// <summary>
    /// Gets a reference to the grid where video rendering should occur
    /// </summary>
    public Grid SurfaceContainer
    {
      get { return this.renderingSurfaceContainer; }
    }

    /// <summary>
    /// Retrieves a reference to the view model
    /// </summary>
    private MasterPlaybackVM ViewModel
    {
      get { return (this.DataContext as MasterPlaybackVM); }
    }

    /// <summary>
    /// Hands the rendering grid to the view model and restores the saved volume and mute. Without a
    /// MasterPlaybackVM DataContext nothing is wired and only a debug message is logged.
    /// </summary>
    private void self_Loaded(object sender, RoutedEventArgs e)
    {
      MasterPlaybackVM viewModel = this.ViewModel;

      if (viewModel != null)
      {
        viewModel.SetRenderingSurfaceContainer(this.SurfaceContainer);
        viewModel.PropertyChanged += this.OnPlaybackViewModelPropertyChanged;
        
        // Audio-only sources show the waveform instead of the video overlay; IsAudioOnly drives
        // both visibilities in the XAML.
        if (this.ViewModel.MediaSource != null && this.ViewModel.MediaSource.SourceType == MediaSourceType.AudioFile)
        {
          this.IsAudioOnly = true;
          this.waveFormControl.MediaSource = this.ViewModel.MediaSource;
        }

        viewModel.Volume = Settings.Default.Options.Playback.Volume;
        viewModel.Mute = Settings.Default.Options.Playback.Mute;
        viewModel.HasTaskbarCenterButtonCutout = true;
      }
      else
      {
        Logger.Debug("Video rendering is broken. Is the DataContext set to an IPlaybackViewModel ?");
      }
    }

    /// <summary>
    /// Stops playback, unsubscribes and saves volume and mute for the next load.
    /// </summary>
    private void self_Unloaded(object sender, RoutedEventArgs e)
    {
      var viewModel = this.ViewModel;
      if (viewModel != null)
      {
        viewModel.StopCurrentPlayback();
        viewModel.PropertyChanged -= this.OnPlaybackViewModelPropertyChanged;

        Settings.Default.Options.Playback.Volume = viewModel.Volume;
        Settings.Default.Options.Playback.Mute = viewModel.Mute;
      }
      else
      {
        Logger.Debug("Video rendering is broken. Is the DataContext set to an IPlaybackViewModel ?");
      }

      // Clearing the surface and the DataContext detaches this view from the view model; a later
      // Loaded finds no view model unless the DataContext is set again.
      this.SurfaceContainer.Children.Clear();
      this.DataContext = null;
    }

    /// <summary>
    /// The source can change while loaded, so the audio-only check is repeated whenever the playing
    /// title changes. IsAudioOnly is only ever set to true here, never back to false.
    /// </summary>
    private void OnPlaybackViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    { 
      if (e.PropertyName == "CurrentlyPlayingTitle" && this.ViewModel != null)
      {
        if (this.ViewModel.MediaSource != null && this.ViewModel.MediaSource.SourceType == MediaSourceType.AudioFile)
        {
          this.IsAudioOnly = true;
          this.waveFormControl.MediaSource = this.ViewModel.MediaSource;
        }
      }
    }

    public bool IsAudioOnly
    {
      get { return (bool)this.GetValue(IsAudioOnlyProperty); }
      set { this.SetValue(IsAudioOnlyProperty, value); }
    }
  }
}
