// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// AdvertisingDialog: tells the user that a feature needs an extension: the title, the content
// given, a button that runs the command going to the App Store, and one that opens the web page
// of the given link; it closes when either is chosen.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.License;
using Elnolin.Sdk.Helper;

namespace Elnolin.Sdk.Dialogs
{
    public static class AdvertisingDialog
    {
        public static void ShowDialog(string title, object content, ICommand goToAppStoreCommand, WebLinkId webLinkId)
        {
            var window = new Window { Title = title, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
            {
                window.Owner = Application.Current.MainWindow;
            }

            var store = new Button { Content = title, Margin = new Thickness(4) };
            store.Click += (sender, e) =>
            {
                window.Close();
                if (goToAppStoreCommand != null && goToAppStoreCommand.CanExecute(null))
                {
                    goToAppStoreCommand.Execute(null);
                }
            };
            var more = new Button { Content = "...", Margin = new Thickness(4) };
            more.Click += (sender, e) =>
            {
                window.Close();
                using (var link = WebLinkHelper.CreateWebLink(webLinkId))
                {
                    link.OpenPage();
                }
            };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(store);
            buttons.Children.Add(more);
            var panel = new StackPanel { Margin = new Thickness(12), MaxWidth = 480 };
            panel.Children.Add(new ContentControl { Content = content });
            panel.Children.Add(buttons);
            window.Content = panel;
            window.ShowDialog();
        }
    }
}
