using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Views.Overlays
{
    /// <summary>
    /// Interaction logic for RipBbOverlayView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class RipBbOverlayView : OverlayViewBase
    {
        /// <summary>
        /// Static constructor.
        /// </summary>
        static RipBbOverlayView()
        {
            // Runs once before any instance is built, so designer support is in place before the
            // first InitializeComponent call.
            DesignerSupport.Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public RipBbOverlayView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the view model this view is using to display content.
        /// </summary>
        protected override MasterPlaybackVM PlaybackVM
        {
            // The overlay always binds to the shared Blu-ray playback view model from the locator
            // rather than creating its own.
            get { return Locator.Instance.BDPlaybackVM; }
        }

        /// <summary>
        /// Handles changes to the treelist control's selected items.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1#",
            Justification = "Routed event that is hooked in markup - WPF handles null check for us.")]
        private void OnStreamSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Changing which streams are selected can change which tree entries may be chosen, so
            // the tree is told to re-evaluate its enabled states on every selection change.
            this.treeListControl.NotifyEnabledStateChanged();
        }
    }
}
