using System.Windows;
using System.Windows.Input;

namespace EvdaZa.Helper
{
    /// <summary>
    /// Helper fuer das ausfuehren eines Kommandos beim Linksklick auf das jeweilige HitTest-Objekt(z.B. ein TreeViewItem. siehe Verwendung in TreeViewItem)
    /// </summary>
    public static class MouseToCommandHelper
    {
        public static readonly DependencyProperty MouseDownToCommandProperty =
            DependencyProperty.RegisterAttached("MouseDownToCommand", typeof(ICommand), typeof(MouseToCommandHelper), new PropertyMetadata(OnMouseDownToCommandChanged));

        /// <summary>
        /// Getter-Methode für den gleichnamigen Dependency Behavior aus dem sich der ICommand extrahiert
        /// und der bei diesen ausgeführt wird wenn der Mouse auf diese Kontrolle zeigt bzw Linksklick
        /// auf dieser durchgeführt wird, welcher dann ausgeführt wird.
        /// </summary>
        /// <param name="obj">Control bzw steuerelement auf welchem der Commando ausgefuehrt wird</param>
        /// <returns>ICommand-Instanz</returns>
        public static ICommand GetMouseDownToCommand(DependencyObject obj)
        {
            // A null target yields null instead of throwing, and a value that is not an ICommand
            // also reads as null.
            return obj != null? obj.GetValue(MouseDownToCommandProperty) as ICommand : null;
        }

        /// <summary>
        /// Setter-Methode für den gleichnamigen Dependency Behavior aus dem sich der ICommand extrahiert
        /// und der bei diesen ausgeführt wird wenn der Mouse auf diese Kontrolle zeigt bzw Linksklick
        /// auf dieser durchgeführt wird, welcher dann ausgeführt wird.
        /// </summary>
        /// <param name="obj">Control bzw steuerelement auf welchem der Commando ausgefuehrt wird</param>
        /// <param name="value">ICommand-Instanz</param>
        public static void SetMouseDownToCommand(DependencyObject obj, ICommand value)
        {
            // A null target is silently ignored.
            if (obj != null)
                obj.SetValue(MouseDownToCommandProperty, value);
        }

        /// <summary>
        /// Wird ausgeloest wenn sich der MouseDownToCommandProperty-Dependency Behaviour aendert
        /// </summary>
        /// <param name="d">hier der FrameworElement</param>
        /// <param name="e"></param>
        private static void OnMouseDownToCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Every change of the value removes the previous subscription before subscribing again,
            // so the element holds at most one handler. Non-FrameworkElement targets make element null
            // here.
            FrameworkElement element = d as FrameworkElement;
            element.MouseDown -= new System.Windows.Input.MouseButtonEventHandler(element_MouseDown);
            element.MouseDown += new System.Windows.Input.MouseButtonEventHandler(element_MouseDown);
        }

        /// <summary>
        /// Event-Handler fuer den MouseDown-Event auf diesem FrameworkElement. Hier wird das ICommand ausgefuehrt
        /// </summary>
        /// <param name="sender">FrameworkElement</param>
        /// <param name="e">EventArgs</param>
        static void element_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The command is read at click time, so a later Set takes effect without
            // re-subscribing. It receives a null parameter and CanExecute is not consulted.
            ICommand command = GetMouseDownToCommand(sender as DependencyObject);
            if (command != null)
                command.Execute(null);
        }
    }
}
