/*
 * Shows a job's state as an icon plus an animated indicator. The JobState change callback picks
 * one of three shared bitmaps, starts or stops the Storyboard1 resource, and shows or collapses
 * the two rectangles. The bitmaps are loaded once, in the static constructor, and shared by every
 * instance. New instances start with the running image, which stays until JobState is set to a
 * different value and the callback runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Ellemex.Recode.CommonContracts;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for JobStateControl.xaml
    /// </summary>
    public partial class JobStateControl : UserControl
    {
        /// <summary>
        /// No default is given, so the property starts at the enum's default value. The callback
        /// fires only when a different state is set.
        /// </summary>
        public static readonly DependencyProperty JobStateProperty = DependencyProperty.Register("JobState", typeof(RecodeJobState), typeof(JobStateControl), new UIPropertyMetadata(new PropertyChangedCallback(OnJobStateChanged)));
        public RecodeJobState JobState
        {
            get { return (RecodeJobState)GetValue(JobStateProperty); }
            set { SetValue(JobStateProperty, value); }
        }

        /// <summary>
        /// Static, so one set of bitmaps is loaded once per type and shared by all instances.
        /// </summary>
        protected static BitmapImage _imageJobDone;
        protected static BitmapImage _imageJobFailed;
        protected static BitmapImage _imageJobRunning;
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(BitmapImage), typeof(JobStateControl));
        public BitmapImage Image
        {
            get
            {
                return (BitmapImage)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true. The state callback only ever sets it to true, never to false.
        /// </summary>
        public static readonly DependencyProperty IsClockVisibleProperty = DependencyProperty.Register("IsClockVisible", typeof(bool), typeof(JobStateControl), new UIPropertyMetadata(true));
        public bool IsClockVisible
        {
            get { return (bool)GetValue(IsClockVisibleProperty); }
            set { SetValue(IsClockVisibleProperty, value); }
        }

        static JobStateControl()
        {
            _imageJobDone = new BitmapImage(new Uri(@"/Resources/Icons/icon_job_done.png", UriKind.Relative));
            _imageJobFailed = new BitmapImage(new Uri(@"/Resources/Icons/icon_job_failed.png", UriKind.Relative));
            _imageJobRunning = new BitmapImage(new Uri(@"/Resources/Icons/icon_job_running.png", UriKind.Relative));
        }

        public JobStateControl()
        {
            InitializeComponent();
            this.Image = _imageJobRunning;    // overwrite style's image
        }

        public static void OnJobStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            JobStateControl jsc = d as JobStateControl;

            // The callback is static, so it reaches the instance through d. Any other
            // DependencyObject is ignored.
            if (null != jsc)
            {
                switch ((RecodeJobState)e.NewValue)
                {
                    // Done and Failed stop the animation, collapse both rectangles and show the
                    // end icon. IsClockVisible is left unchanged in both cases.
                    case RecodeJobState.Done:
                        ((System.Windows.Media.Animation.Storyboard)(jsc.Resources["Storyboard1"])).Stop();
                        jsc.rectangle.Visibility = System.Windows.Visibility.Collapsed;
                        jsc.rectangle1.Visibility = System.Windows.Visibility.Collapsed;
                        jsc.Image = _imageJobDone;
                        break;
                    case RecodeJobState.Failed:
                        ((System.Windows.Media.Animation.Storyboard)(jsc.Resources["Storyboard1"])).Stop();
                        jsc.rectangle.Visibility = System.Windows.Visibility.Collapsed;
                        jsc.rectangle1.Visibility = System.Windows.Visibility.Collapsed;
                        jsc.Image = _imageJobFailed;
                        break;
                    // InProgress restores the running icon and both rectangles, then starts the
                    // animation.
                    case RecodeJobState.InProgress:
                        jsc.Image = _imageJobRunning;
                        jsc.rectangle.Visibility = System.Windows.Visibility.Visible;
                        jsc.rectangle1.Visibility = System.Windows.Visibility.Visible;
                        ((System.Windows.Media.Animation.Storyboard)(jsc.Resources["Storyboard1"])).Begin();
                        jsc.IsClockVisible = true;
                        break;
                    // Any other state shows the running icon and both rectangles with the
                    // animation stopped, so the indicator is visible but static.
                    default:
                        ((System.Windows.Media.Animation.Storyboard)(jsc.Resources["Storyboard1"])).Stop();
                        jsc.rectangle.Visibility = System.Windows.Visibility.Visible;
                        jsc.rectangle1.Visibility = System.Windows.Visibility.Visible;
                        jsc.Image = _imageJobRunning;
                        jsc.IsClockVisible = true;
                        break;
                }
            }
        }
    }
}
