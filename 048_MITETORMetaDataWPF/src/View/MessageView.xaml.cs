using System.Windows;
using System.Windows.Controls;

using Ellemex.Framework.UXLibrary.Controls;

using MITETOR.Utils.Client;
using MITETOR.Utils.Client.Interface;

using MITETOR.StringResources;

namespace MITETOR.MetaDataWPF.View
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView : ToolWindow, IWindow
    {
        /// <summary>
        /// The title is the no-match title; this window has no load or close handlers, so its view
        /// model gets no lifecycle calls.
        /// </summary>
        public MessageView()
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
