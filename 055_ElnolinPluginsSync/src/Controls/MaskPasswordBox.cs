/*
 * A password input that shows placeholder text over an inner PasswordBox while the box is empty
 * and unfocused. OnApplyTemplate finds the two named template parts, and the Loaded handler forces
 * the template to apply, copies MaskText into the text block and subscribes to the inner box's
 * events. Focus and password changes then call CheckText to set the placeholder's visibility.
 * Password changes are also mirrored into Text and raised again through PasswordChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Elnolin.Plugins.Sync.Controls
{
    public class MaskPasswordBox :ContentControl
    {
        public static readonly DependencyProperty MaskTextProperty = DependencyProperty.Register("MaskText", typeof(string), typeof(MaskPasswordBox), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MaskPasswordBox), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Backing delegate for PasswordChanged; it stays null while nobody is subscribed.
        /// </summary>
        private RoutedEventHandler handler_PasswordChanged;

        public event RoutedEventHandler PasswordChanged
        {
            add
            {
                // The handler is added without locking: the new delegate is swapped in only if the
                // field still holds the value that was read, and otherwise the loop retries with
                // the newer value.
                RoutedEventHandler passwordChangedHandle = handler_PasswordChanged;
                RoutedEventHandler eventHandler;
                do
                {
                    eventHandler = passwordChangedHandle;
                    RoutedEventHandler combined = (RoutedEventHandler)Delegate.Combine(eventHandler, value);
                    passwordChangedHandle = System.Threading.Interlocked.CompareExchange(ref handler_PasswordChanged, combined, eventHandler);
                } while (passwordChangedHandle != eventHandler);
            }
            remove
            {
                RoutedEventHandler passwordChangedHandle = handler_PasswordChanged;
                RoutedEventHandler eventHandler;
                do
                {
                    eventHandler = passwordChangedHandle;
                    RoutedEventHandler remaining = (RoutedEventHandler)Delegate.Remove(eventHandler, value);
                    passwordChangedHandle = System.Threading.Interlocked.CompareExchange(ref handler_PasswordChanged, remaining, eventHandler);
                } while (passwordChangedHandle != eventHandler);
            }
        }
        /// <summary>
        /// Copied into the text block only once, on Loaded, so later changes are not shown.
        /// </summary>
        public string MaskText
        {
            get { return (string)GetValue(MaskTextProperty); }
            set { SetValue(MaskTextProperty, value); }
        }

        /// <summary>
        /// Filled from the inner box's password; setting it does not change the box.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private TextBlock maskedTextBlock;
        private PasswordBox maskedTextBox;

        private bool hasFocus;

        public MaskPasswordBox()
        {
            // Lets the theme style keyed to this type supply the template with the PART_ elements.
            DefaultStyleKey = typeof(MaskPasswordBox);
            Loaded += new RoutedEventHandler(MaskTextBox_Loaded);
            GotFocus += new RoutedEventHandler(MaskPasswordBox_GotFocus);
            
        }

        void MaskPasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Forwards focus to the inner box, which must already exist from the applied template.
            maskedTextBox.Focus();
        }

        void MaskTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Applying the template first sets both part fields before they are used; a missing
            // part leaves a field null and the lines below throw.
            ApplyTemplate();
            maskedTextBlock.Text = MaskText;
            maskedTextBox.PasswordChanged += new RoutedEventHandler(maskedTextBox_PasswordChanged);
            maskedTextBox.GotFocus += new RoutedEventHandler(maskedTextBox_GotFocus);
            maskedTextBox.LostFocus += new RoutedEventHandler(maskedTextBox_LostFocus);
        }

        void maskedTextBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckText();
            Text = maskedTextBox.Password;
            // Subscribers receive the inner box as sender.
            if (handler_PasswordChanged != null) handler_PasswordChanged(sender, e);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.maskedTextBlock = base.GetTemplateChild("PART_MaskTextBlock") as TextBlock;
            this.maskedTextBox = base.GetTemplateChild("PART_MaskTextBox") as PasswordBox;
        }

        void maskedTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            hasFocus = false;
            CheckText();
        }

        void maskedTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            hasFocus = true;
            CheckText();
        }

        private void CheckText()
        {
            // Any entered password hides the placeholder; an empty box shows it only when
            // unfocused, e.g. empty and focused gives Collapsed.
            if (maskedTextBox.Password.Length > 0)
                maskedTextBlock.Visibility = Visibility.Collapsed;
            else if (!hasFocus)
                maskedTextBlock.Visibility = Visibility.Visible;
            else
                maskedTextBlock.Visibility = Visibility.Collapsed;
        }
    }
}
