/*
 * Routed event arguments that carry which predefined dialog button was clicked. The constructors
 * mirror those of RoutedEventArgs, and Button keeps its default until a caller sets it.
 */
using System.Windows;
using System.Windows.Interop;

namespace Ellemex.Framework.UXLibrary.Dialogs{
    public class PredefinedButtonClickEventArgs : RoutedEventArgs
    {
        #region Properties

        public PredefinedButtonId Button { get; set; }

        #endregion

        #region Constructors

        public PredefinedButtonClickEventArgs() { }
        public PredefinedButtonClickEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
        public PredefinedButtonClickEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        #endregion
    }
}
