/*
 * Runs the about window: the Close button closes it, dragging the title border moves it, the
 * hyperlink opens a product web page, and the application definition text scrolls when it is
 * taller than the canvas that clips it. The scroll storyboard is looked up once in the
 * constructor. UpdateAnimation retunes it when the text box loads and again on every UI culture
 * change, because new text can change the height and line count. The storyboardRuns flag records
 * whether the storyboard was started, so it can be paused and rewound before its values change.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// Interaction logic for aboutbox.xaml
    /// </summary>
    public partial class AboutBox
    {
        /// <summary>Create instance.</summary>
        public AboutBox()
        {
            // Application is null when no EllemexApplication exists; then culture changes are not
            // followed and the finalizer skips unsubscribing.
            application = EllemexApplication.Current;
            if (application != null)
            {
                application.UICultureChanged += new UICultureChangedEventHandler(UICultureChanged);
            }

            InitializeComponent();

            // Must follow InitializeComponent, which creates ApplicationDefinitionTextbox; the
            // storyboard is a resource of that text box.
            applicationDefinitionStoryboard = (Storyboard)ApplicationDefinitionTextbox.FindResource("ApplicationDefinitionStoryboard");
        }

        /// <summary>Dispose instance.</summary>
        ~AboutBox()
        {
            if (application != null)
            {
                application.UICultureChanged -= new UICultureChangedEventHandler(UICultureChanged);
            }
        }

        void UICultureChanged(object sender, UICultureChangedEventArgs e)
        {
            UpdateAnimation();
        }

        /// <summary>Handle the event of the Close button being clicked.</summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="e">The event arguments.</param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>Handle the event of the title border being clicked with the
        /// left mouse button.</summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="e">The event arguments.</param>
        void borderTitle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The launch runs inside ThrowAway.Invoke; a Win32Exception from Process.Start is
            // logged as a warning rather than raised.
            ThrowAway.Invoke(new Action(() =>
            {
                try
                {
                    System.Diagnostics.Process.Start("http://www.product-site.example");
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    Logger.Warn("Launching Ellemex website failed", ex);
                }
            }));
        }

        void ApplicationDefinitionTextbox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateAnimation();
        }

        void UpdateAnimation()
        {
            // stop the animation
            if (storyboardRuns)
            {
                // Pause and Seek act only on a storyboard begun as controllable, which Begin(this,
                // true) below does; seeking to zero resets the text before the new values apply.
                applicationDefinitionStoryboard.Pause(this);
                applicationDefinitionStoryboard.Seek(this, TimeSpan.FromSeconds(0), TimeSeekOrigin.BeginTime);
                storyboardRuns = false;
            }
            
            // measure the size
            double textHeight = ApplicationDefinitionTextbox.ActualHeight;
            double canvasHeight = ApplicationDefinitionCanvas.ActualHeight;

            // Hidden, unlike Collapsed, keeps the container's layout space when the text is null
            // or empty.
            ApplicationDefinitionContainer.Visibility = string.IsNullOrEmpty(ApplicationDefinitionTextbox.Text) ?
                Visibility.Hidden : Visibility.Visible;

            // there is nothing to do if the text isn't actually clipped.
            if (canvasHeight <= 0 || textHeight <= canvasHeight)
                return;
            
            // fetch animation splitting
            DoubleAnimation animation1 = (DoubleAnimation)applicationDefinitionStoryboard.Children[0];
            DoubleAnimation animation2 = (DoubleAnimation)applicationDefinitionStoryboard.Children[1];

            int lineCount = ApplicationDefinitionTextbox.LineCount;

            // Example: 10 lines give factor10 = 12. After a 4 s pause the text scrolls up by its
            // full height over 12 s. With a 100 high canvas and 250 high text, animation2 starts
            // at 16 s and brings the text up from below the canvas to 0 over 0.4 × 12 = 4.8 s, the
            // same speed as the first pass.
            double factor10 = lineCount * 1.2;

            animation1.BeginTime = TimeSpan.FromSeconds(4);
            animation1.Duration = TimeSpan.FromSeconds(factor10);
            animation1.From = 0;
            animation1.To = -textHeight;

            double remainingTime = (canvasHeight / textHeight) * factor10;

            animation2.BeginTime = TimeSpan.FromSeconds(4 + factor10);
            animation2.Duration = TimeSpan.FromSeconds(remainingTime);
            animation2.From = canvasHeight;
            animation2.To = 0;

            applicationDefinitionStoryboard.Begin(this, true);
            storyboardRuns = true;
        }

        EllemexApplication application;
        Storyboard applicationDefinitionStoryboard;
        bool storyboardRuns = false;
    }
}
