using System.Text;
using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// Turns a routed event into text and an event id.
    /// </summary>
    public interface IEventsPrinter
	{
		/// <summary>
		/// Prints the event of <paramref name="sender"/>.
		/// </summary>
		/// <returns>The recognized <see cref="UIEventId"/>.</returns>
		UIEventId Print (object sender, RoutedEventArgs evt, out StringBuilder eventData);
	}
}
