/*
 * Contract for logging a routed event together with its sender.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public interface IEventsLogger
	{
		void Log (object sender, RoutedEventArgs evt);
	}
}
