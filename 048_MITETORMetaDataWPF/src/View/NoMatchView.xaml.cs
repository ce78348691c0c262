using System.Windows;
using System.Windows.Controls;

using Ellemex.Framework.UXLibrary.Controls;

using MITETOR.Utils.Client;
using MITETOR.Utils.Client.Interface;

using MITETOR.StringResources;

namespace MITETOR.MetaDataWPF.View
{
    /// <summary>
    /// Interaction logic for NoMatchView.xaml
    /// </summary>
    public partial class NoMatchView : ToolWindow, IWindow
    {
        /// <summary>
        /// This window has no load or close handlers, so its DataContext stays set and its view
        /// model gets no lifecycle calls.
        /// </summary>
        public NoMatchView()
        {
            this.InitializeComponent();

            this.Title = Strings.IDS_NOMATCH_TITLE;
            this.IsOpen = true;
            this.Closed += delegate { this.IsOpen = false; };
        }

        /// <summary>
        /// IEllemexWindow interface method for testing state.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Necessary for EditManager Rip part.
        /// </summary>
        public new IWindow Owner
        {
            // Returns null when the owner window does not implement IWindow; setting an IWindow
            // that is not a Window clears the owner.
            get { return base.Owner as IWindow; }
            set { base.Owner = value as Window; }
        }
    }
}
