/*
 * Content control with no members of its own beyond a parameterless constructor.
 */
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Core.View.Controls
{
    /// <summary>
    /// ProgressIndicator control.
    /// </summary>
    public class ProgressIndicator : ContentControl
    {
        public ProgressIndicator()
        {
        }
    }
}
