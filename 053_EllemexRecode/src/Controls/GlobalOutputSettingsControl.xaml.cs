/*
 * Code-behind for an output settings panel. It limits some text input to digits, caps the length
 * of the fit-quality combo box's editable text, and reapplies a target-list item style when the
 * job view model reports a change to IsBurnToDiscAvailable. On Loaded it takes the job view model
 * from a RipDvdJobListVM data context and subscribes to its PropertyChanged. On Unloaded it
 * unsubscribes, drops the reference and detaches both lifetime handlers, so a later reload does
 * not subscribe again. Pressing Return in the target path box asks a MainVMBase data context to
 * move focus to its default button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for GlobalOutputSettingsControl.xaml
    /// </summary>
    public partial class GlobalOutputSettingsControl : UserControl
    {
        /// <summary>
        /// Defaults to false. Nothing in this code-behind reads it.
        /// </summary>
        public static readonly DependencyProperty IsDiscRippingPageProperty =
           DependencyProperty.Register("IsDiscRippingPage", typeof(bool), typeof(GlobalOutputSettingsControl), new UIPropertyMetadata(false));
        public bool IsDiscRippingPage
        {
            get { return (bool)GetValue(IsDiscRippingPageProperty); }
            set { SetValue(IsDiscRippingPageProperty, value); }
        }

        /// <summary>
        /// Set only while loaded and only when the data context's JobViewModel is a RipDvdJobVM. It
        /// is kept so that Unloaded can remove the same handler.
        /// </summary>
        private RipDvdJobVM _jobVM = null;

        public GlobalOutputSettingsControl()
        {
            InitializeComponent();

            cmbFitQualityToTarget.GotFocus += delegate(object a, RoutedEventArgs b)
              {
                  // The template part is looked up on every focus, after the template has been
                  // applied. If the template has no such part, the length is left uncapped.
                  TextBox tbx = cmbFitQualityToTarget.Template.FindName(
                                 "PART_EditableTextBox", cmbFitQualityToTarget) as TextBox;
                  if (tbx != null)
                  {
                      tbx.MaxLength = 12;
                  }
              };
            Loaded += new RoutedEventHandler(self_Loaded);
            Unloaded += new RoutedEventHandler(self_Unloaded);
        }

        void self_Loaded(object sender, RoutedEventArgs e)
        {
            // Any other data context type leaves _jobVM null, so no style refresh ever happens.
            if ((null != DataContext) && (DataContext is RipDvdJobListVM))
            {
                _jobVM = (DataContext as RipDvdJobListVM).JobViewModel as RipDvdJobVM;
                if (null != _jobVM)
                {
                    _jobVM.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChanged);
                }
            }
        }

        void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing with fresh delegate instances works because delegate removal matches by
            // target and method, not by instance.
            Loaded -= new RoutedEventHandler(self_Loaded);
            Unloaded -= new RoutedEventHandler(self_Unloaded);

            if (null != _jobVM)
            {
                _jobVM.PropertyChanged -= new PropertyChangedEventHandler(OnViewModelPropertyChanged);
            }
            _jobVM = null;
        }

        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsBurnToDiscAvailable")
            {
                // Clearing to null first makes the following assignment a real change. Setting the
                // same Style instance again would not count as a change, so existing item
                // containers would not be restyled.
                Ripping_ComboBox_Target.ItemContainerStyle = null;
                Ripping_ComboBox_Target.ItemContainerStyle = (Style)this.Resources["TargetListContainerStyle"];
            }
        }

        private void tbCurrentTargetPath_KeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // 1. Handle move focus to Start button
                var mainVm = (this.DataContext as MainVMBase);
                if (null != mainVm)
                {                    
                    // The focus request goes only to a MainVMBase data context. Return is still
                    // marked handled when there is none.
                    mainVm.FireMoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
                }

                // 2. Mark this event as handled
                e.Handled = true;
            }
        }
        
        private void NumberOnly_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks any typed text that is not made entirely of 0-9. Signs, separators and spaces
            // are all rejected.
            e.Handled = !System.Text.RegularExpressions.Regex.IsMatch(e.Text, "^[0-9]+$");
        }

        private void NumberOnly_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // A string paste goes through only if it is all digits. For example, "120" passes,
            // while "12a" and "" are cancelled.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String Text = (String)e.DataObject.GetData(typeof(String));
                if (!System.Text.RegularExpressions.Regex.IsMatch(Text, "^[0-9]+$"))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // Pastes with no string format are always cancelled.
                e.CancelCommand();
            }
        }        
    }
}
