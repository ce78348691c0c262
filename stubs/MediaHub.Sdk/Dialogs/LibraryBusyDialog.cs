// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryBusyDialog: the plain modal window shown while the media library is busy (e.g. upgraded
// at start): a running progress bar and, when CanCancel, a Cancel button that runs CancelCommand.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elnolin.Sdk.Dialogs
{
    public class LibraryBusyDialog : Window
    {
        private readonly Button cancelButton = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };

        public LibraryBusyDialog()
        {
            var panel = new StackPanel();
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 240, Height = 16, Margin = new Thickness(16) });
            panel.Children.Add(cancelButton);
            cancelButton.Visibility = Visibility.Collapsed;
            cancelButton.Click += (sender, e) =>
            {
                if (CancelCommand != null && CancelCommand.CanExecute(null))
                {
                    CancelCommand.Execute(null);
                }
            };
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public bool CanCancel
        {
            get { return cancelButton.Visibility == Visibility.Visible; }
            set { cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public ICommand CancelCommand { get; set; }
    }
}
