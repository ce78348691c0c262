/*
 * Shows a message that counts down once per second and closes the dialog with a positive result
 * when time runs out. Loading the window records the start time and starts a thread-pool timer
 * that fires at once and then every second. Each tick is passed to the dispatcher thread, raises a
 * change notice for DialogMessage so the bound text re-reads the remaining seconds, and sets
 * DialogResult once Countdown is reached. Closing the window disposes the timer.
 */
namespace Ellemex.Recode.Dialogs
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Threading;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Interaction logic for CountdownDialog.xaml
    /// </summary>
    public partial class CountdownDialog : INotifyPropertyChanged
    {
        private Timer _timer;
        private DateTime _startTime;

        public CountdownDialog()
        {
            InitializeComponent();
        }

        private bool IsElapsed { get; set; }
        public int Countdown { get; set; }
        
        private int TimeRemaining 
        { 
            // Elapsed seconds are truncated, so with Countdown 10 and 3.7 s passed TimeElapsed is
            // 3 and the message shows 7; Max keeps the value at 0 after the deadline.
            get { return Math.Max(0, Countdown - TimeElapsed); } 
        }

        private int TimeElapsed 
        { 
            get 
            {
                TimeSpan elapsed = DateTime.Now - _startTime;
                return (int)elapsed.TotalSeconds;
            } 
        }

        
        public string MessageFormat { get; set; }
        
        public string DialogMessage 
        { 
            get
            {
                // The {0} placeholder in MessageFormat receives the remaining whole seconds.
                return string.Format(MessageFormat, TimeRemaining);
            } 
        }

        private void OnTimer(object param)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Ticks already queued after the deadline must not set DialogResult a second time.
                if (!IsElapsed)
                {
                    OnPropertyChanged("DialogMessage");
                    if (TimeElapsed >= Countdown)
                    {
                        IsElapsed = true;
                        DialogResult = true;
                    }
                }
            }));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            StartCountdown();
        }

        private void root_Closed(object sender, EventArgs e)
        {
            _timer.Dispose();
        }

        private void StartCountdown()
        {
            IsElapsed = false;
            _startTime = DateTime.Now;
            _timer = new Timer(OnTimer, null, 0, 1000);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
