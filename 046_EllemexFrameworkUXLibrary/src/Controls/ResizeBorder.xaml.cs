/*
 * Code-behind that only loads the XAML-defined content of ResizeBorder.
 */
namespace Ellemex.Framework.UXLibrary.Controls
{
    public partial class ResizeBorder
    {
        public ResizeBorder()
        {
            this.InitializeComponent();
        }
    }
}
