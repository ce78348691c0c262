using System.Windows.Controls;
using System.Windows.Media;

namespace Ellemex.Recode.Views
{
    /// <summary>
    /// The frame of a job's picture in the job view: a dark area that the job's preview is drawn on.
    /// </summary>
    public class PlayerFrameView : UserControl
    {
        public PlayerFrameView()
        {
            Background = Brushes.Black;
        }
    }
}
