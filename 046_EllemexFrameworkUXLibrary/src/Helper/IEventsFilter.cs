/*
 * Filters routed events by raised instance or by event kind.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public interface IEventsFilter
	{
		bool Allow (object sender, RoutedEventArgs e);

		bool Allow (RoutedEvent e);

		IEventsFilter Clone ();
	}
}
