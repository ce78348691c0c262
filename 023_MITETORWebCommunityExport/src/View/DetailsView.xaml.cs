/*
 * A tool window titled from string resources that tracks whether it is open and exposes its WPF
 * owner through IWindow.
 */
using MITETOR.StringResources;
using MITETOR.Utils.Client.Interface;
using Ellemex.Framework.UXLibrary.Controls;
using System.Windows;

namespace MITETOR.WebCommunity.Export.View
{
    public partial class DetailsView : ToolWindow, IWindow
    {
        public DetailsView()
        {
            InitializeComponent();

            Title = Strings.IDS_EXPORT_TITLE;

            // IsOpen is true from construction, even before the window is shown, and becomes false
            // only when Closed fires.
            IsOpen = true;
            Closed += (sender, e) => { IsOpen = false; };
        }

#region IWindow

        /// <summary>
        /// Hides the base Owner. Both directions cast with as, so a value that is not a Window
        /// stores a null owner, and an owner that is not an IWindow reads as null.
        /// </summary>
        public new IWindow Owner
        {
            get
            {
                return base.Owner as IWindow;
            }
            set
            {
                base.Owner = value as Window;
            }
        }

        public bool IsOpen { get; private set; }

#endregion

    }
}
