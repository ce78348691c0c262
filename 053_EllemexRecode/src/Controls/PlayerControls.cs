using System.Windows.Controls;
using System.Windows.Data;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// The play and pause buttons of the player; they run the play and pause commands of the
    /// playback view model that is the data context.
    /// </summary>
    public class PlayerControls : UserControl
    {
        public PlayerControls()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var play = new Button { Content = "\u25B6" };
            play.SetBinding(Button.CommandProperty, new Binding("PlayItemCommand"));
            var pause = new Button { Content = "\u275A\u275A" };
            pause.SetBinding(Button.CommandProperty, new Binding("PauseItemCommand"));
            panel.Children.Add(play);
            panel.Children.Add(pause);
            Content = panel;
        }
    }
}
