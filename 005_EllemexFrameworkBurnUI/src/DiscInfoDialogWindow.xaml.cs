using System;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.UXLibrary.Controls;

namespace Ellemex.Framework.Burn.UI
{
    /// <summary>
    /// Interaction logic for DiscInfoDialogWindow.xaml
    /// </summary>
    public partial class DiscInfoDialogWindow : ToolWindow
    {
        public DiscInfoDialogWindow(BurnEngine burnEngine, BurnContext burnContext)
        {
            // The device is remembered before the combobox is bound, because combobox changes
            // write back to burnContext.TargetDevice.
            initiallyChosenDevice = burnContext.TargetDevice;

            this.DataContext = new DiscInfoContext() { burnEngine = burnEngine, burnContext = burnContext };

            InitializeComponent();

            //catch drive/writer changes in the combobox
            this.DrivesComboBox.SelectionChanged += new SelectionChangedEventHandler(DrivesComboBox_SelectionChanged);

            //forcefully jolt the info area
            burnContext.TargetDevice = initiallyChosenDevice;
            DrivesComboBox_SelectionChanged(null, null);

            //we need to invoke reset on the disc device setup
            //in some situations recorder device is set previously to the showing of this dialog using the burn context that everyone can see
            //however...the IMAPI2 device disc grabbing process didn't take place yet !!! so the disc info did not appear
            if (DrivesComboBox.SelectedIndex == -1 &&
                DrivesComboBox.Items.Count > 0)
            {
                // Choosing the first drive when nothing is selected makes disc detection run, so
                // the info area is not left empty.
                DrivesComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// This takes are of changes on the VM level, take note that one can change devices using keyboard or mouse
        /// whatever is quickest/easiest method to change recorders compilations in the list of compilations should 
        /// how the corresponding disc info in the dialog
        /// so there is only one place to take care of when dealing with combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DrivesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //unset the target device when combobox has been reset someway this does not coincidently mean »close the window«
            if (DrivesComboBox.SelectedIndex == -1)
            {
                BurnContext context = ((DiscInfoContext)this.DataContext).burnContext;
                // An empty selection clears the shared target device instead of closing the
                // dialog.
                context.TargetDevice = null;  //corresponds to the version in file-menu dialog that closes the dialog in such a situation
            }
        }

        OpticalDevice initiallyChosenDevice;

        protected override void OnClosed(EventArgs e)
        {
            //ensure burn contexts reference isn't changed, deletion of the combobox will change burn context's recorder
            BurnContext context = ((DiscInfoContext)this.DataContext).burnContext;
            // Restores the device chosen before the dialog opened, because tearing down the
            // combobox would otherwise change the shared context.
            context.TargetDevice = initiallyChosenDevice;

            base.OnClosed(e);
        }
    }

    class DiscInfoContext
    {
        public BurnContext burnContext { get; set; }
        public BurnEngine burnEngine { get; set; }
    }
}
