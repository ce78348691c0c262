// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// BusyDialog: runs a piece of work off the UI thread while a plain modal window with a running
// progress bar is shown, then closes it and hands back the work's result (or
// rethrows its exception).

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Elnolin.Sdk.Dialogs
{
    public static class BusyDialog
    {
        public static T Process<T>(Func<T> work)
        {
            var window = new Window
            {
                Content = new ProgressBar { IsIndeterminate = true, Width = 240, Height = 16, Margin = new Thickness(16) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            var task = Task.Run(work);
            task.ContinueWith(t => window.Dispatcher.BeginInvoke(new Action(window.Close)));
            window.ShowDialog();
            return task.GetAwaiter().GetResult();
        }
    }
}
