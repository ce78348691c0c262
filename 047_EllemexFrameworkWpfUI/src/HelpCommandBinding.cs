using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// This class provides a global help command binding that launches the help of the current application.
    /// </summary>
    internal class HelpCommandBinding
    {
        static HelpCommandBinding()
        {
            // One shared binding instance serves every Window, Popup and manually bound element.
            HelpBinding = new CommandBinding(ApplicationCommands.Help, CommandHandler, CanExecuteHandler);
        }

        /// <summary>
        /// Internally brings the <see cref="CommandBinding"/>s into effect for types <see cref="Window"/> and <see cref="Popup"/>.
        /// </summary>
        /// <remarks>
        /// <para>This method is intended for internal use by the Framework only.</para>
        /// </remarks>
        public static void BindAll()
        {
            Logger.Debug("Registering class command on help binding");
            // Class bindings reach every current and future Window and Popup without per-instance
            // registration.
            CommandManager.RegisterClassCommandBinding(typeof (Window), HelpBinding);
            CommandManager.RegisterClassCommandBinding(typeof (Popup), HelpBinding);
        }

        /// <summary>
        /// Manually brings the <see cref="CommandBinding"/> into effect.
        /// </summary>
        /// <param name="element">A user interface element that wishes to be able to trigger a help request.</param>
        /// <remarks>
        /// The <paramref name="element"/> will receive the necessary <see cref="CommandBinding"/>.
        /// The <see cref="CommandBinding"/> is handled globally, you
        /// do not have to implement any actual help functionality in the receiving object.
        /// Note that the majority of applications will use Windows or Popups, for which a static registration is preset.
        /// To trigger the help request, send a Help command to the object, for example
        /// by using <see cref="ApplicationCommands.Help"/>.Execute(null, this);.
        /// </remarks>
        public static void Bind(UIElement element)
        {
            // element must not be null; each call adds another copy of the same binding.
            element.CommandBindings.Add(HelpBinding);
        }

        private static CommandBinding HelpBinding { get; set; }

        /// <summary>
        /// Handles the help command by launching the application help.
        /// </summary>
        /// <remarks>This method is intended for internal use by the Framework only.</remarks>
        private static void CommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            
            Logger.Debug("Executing help command handler");
            // the help can be launched as a non-blocking operation
            bool success = false;
            // Defaults to CannotFindHelp, so a false result without an exception shows the "help
            // not installed" text.
            HelpLauncherExceptionReason failure = HelpLauncherExceptionReason.CannotFindHelp;
            var name = (string)null;
            try
            {
                Logger.Debug("Trying to launch help");
                IEllemexApplicationEssential app = EllemexApplicationEssential.Current;
                if (app == null)
                {
                    // This exception is not caught here, so a missing application propagates out
                    // of the command handler instead of showing the message box.
                    throw new NotImplementedException("Launching help of non-EllemexApplication-based programs is not implemented");
                }
                name = app.Name;
                // Only HelpLauncherException is caught, and only if it surfaces from this call;
                // other exceptions escape the handler.
                success = NonBlocking.Invoke(() => app.ApplicationPolicy.LaunchHelp(app.UICulture));
            }
            catch (HelpLauncherException ex)
            {
                Logger.Debug("Launching help failed with exception", ex);
                failure = ex.Reason;
            }

            if (success)
            {
                Logger.Debug("Launching help succeeded");
                e.Handled = true;
                return;
            }
            Logger.Debug("Launching help failed", failure);

            // Any reason other than the two listed leaves the content key null.
            string headerResourceId = null;
            switch (failure)
            {
            case HelpLauncherExceptionReason.CannotFindHelp:
                headerResourceId = "Ellemex.Framework.Wpf.UI.HelpNotInstalled";
                break;
            case HelpLauncherExceptionReason.CannotLoadHelp:
                headerResourceId = "Ellemex.Framework.Wpf.UI.CannotLoadHelp";
                break;
            }
            
            var source = e.Source as FrameworkElement;
            // Walks up logical parents to reach the top element, which serves as the message box
            // owner only when it is a Window.
            while (source != null && source.Parent != null)
                source = source.Parent as FrameworkElement;

            UXLibrary.MessageBox.Show(
                TextSource.Bbcode(TextSource.DynamicCompound(TextSource.String("[B][HEADER][/B][LINEBREAK][CONTENT]"), new { HEADER = "Ellemex.Framework.Wpf.UI.HelpNotAvailableMessageHeader", CONTENT = headerResourceId })),
                TextSource.String(name), source as Window);
        }

        private static void CanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Allow help anytime if this context is known to the framework.
            e.CanExecute = true;
            // As we intrinsically know how to handle this, mark it as handled.
            e.Handled = true;
        }
    }
}
