using System.Windows;
using System.Windows.Media;

namespace Ellemex.Framework.Burn.ViewModel
{
    /// <summary>
    /// Base of the nodes of a data compilation tree. IconManager fills Icon on the node's
    /// dispatcher thread from the shell icon of SourcePath; as a dependency property, the new
    /// icon reaches bindings.
    /// </summary>
    public abstract class VXSNode : DependencyObject
    {
        public static readonly DependencyProperty IconProperty
            = DependencyProperty.Register(
                "Icon",
                typeof(ImageSource),
                typeof(VXSNode),
                new UIPropertyMetadata(null));

        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// The file the node was added from.
        /// </summary>
        public abstract string SourcePath
        {
            get;
        }
    }
}
