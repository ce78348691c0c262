/*
 * Shows a rendered waveform of an audio file as a bitmap image. Setting MediaSource to an
 * audio-file source creates a WaveformRenderer, whose progress callback moves onto the UI thread
 * and redraws. Resizing the Grid replaces the drawing bitmap at the new pixel size and also
 * redraws. Each redraw renders into the shared System.Drawing bitmap and publishes a converted
 * BitmapImage through the Image dependency property. Unloading cancels an unfinished renderer and
 * disposes the bitmap.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Ellemex.Recode.CommonContracts;
namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for WaveFormControl.xaml
    /// </summary>
    /// <![CDATA[
    ///     <waveformControls:WaveFormControl Width="50" Height="50" Foreground="Green" Background="Black"/>
    /// ]]>    
    public partial class WaveFormControl : UserControl
    {        

        /// <summary>
        /// Created at most once, on the first qualifying MediaSource change; later changes leave it
        /// in place.
        /// </summary>
        private WaveformRenderer _renderer;
        /// <summary>
        /// Sized to the control in whole pixels; null until the first usable size and again after
        /// unload.
        /// </summary>
        private System.Drawing.Bitmap _bitmap;

        public WaveFormControl()
        {
            InitializeComponent();
        }
        
        private void UpdateWaveForm()
        {            
            // Drawing waits until both a renderer exists and layout has given a size of at least
            // 1x1 pixel.
            if (_renderer != null && _bitmap != null)
            {
                // Two fixed opaque colours, mid-grey then white, are passed to the renderer on
                // every redraw.
                _renderer.RenderToBitmap(_bitmap, System.Drawing.Color.FromArgb(255, 128, 128, 128), System.Drawing.Color.FromArgb(255,255,255,255));
                Image = _bitmap.BitmapToBitmapImage();
            }
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_bitmap != null)
            {
                _bitmap.Dispose();
            }
            // Sizes are truncated, so a width of 0.9 gives 0 and leaves no bitmap; the previous
            // bitmap was already disposed above.
            if ((int)e.NewSize.Width < 1 || (int)e.NewSize.Height < 1)
            {
                _bitmap = null;
                return;
            }
            _bitmap = new System.Drawing.Bitmap((int)e.NewSize.Width,(int)e.NewSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            UpdateWaveForm();
        }

        #region Media Source Property
        public static readonly DependencyProperty MediaSourceProperty =
          DependencyProperty.Register("MediaSource", typeof(IMediaSource), typeof(WaveFormControl),
            new UIPropertyMetadata(new PropertyChangedCallback((d, args) => { ((WaveFormControl)d).OnMediaSourceChanged(d, args); })));

        public IMediaSource MediaSource
        {
            get { return (IMediaSource)GetValue(MediaSourceProperty); }
            set { SetValue(MediaSourceProperty, value); }
        }

        private void OnMediaSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {            
            if (_renderer == null && MediaSource != null && (MediaSource.SourceType == MediaSourceType.AudioFile))
            {                
                // The local path is unescaped, so "%20" in the file path becomes a space before it
                // reaches the renderer.
                var uri = Uri.UnescapeDataString(MediaSource.Uri.LocalPath);
                WaveformRenderer.ProgressCallback callback= delegate(double progress)
                {
                    // Invoke is synchronous, so the renderer's calling thread waits until the
                    // redraw on the UI thread has finished.
                    Dispatcher.Invoke(new Action(() => UpdateWaveForm()));
                };
                // MediaSource.Duration is read as milliseconds here.
                _renderer = new WaveformRenderer(uri, callback, TimeSpan.FromMilliseconds(MediaSource.Duration));
            }
        }

        #endregion

        #region Image Property
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(BitmapImage), typeof(WaveFormControl));

        public BitmapImage Image
        {
            get { return (BitmapImage)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
         #endregion

        private void root_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only an unfinished renderer is cancelled; the field is kept, so a later MediaSource
            // change will not create a new renderer.
            if (_renderer != null && !_renderer.IsFinished)
            {
                _renderer.Cancel();
            }
                            

            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
        }
    }
}
