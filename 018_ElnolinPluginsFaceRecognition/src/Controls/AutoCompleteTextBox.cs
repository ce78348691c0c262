using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
    /// <summary>
    /// A text box for a person's name that completes what is typed with the first person name of
    /// the library starting with it (the completion selected, so typing on replaces it). Enter
    /// confirms the text (TextConfirmed) and ends editing, Escape ends editing without confirming.
    /// </summary>
    public class AutoCompleteTextBox : UserControl
    {
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(AutoCompleteTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        internal readonly TextBox inputTextBox = new TextBox();

        private bool isCompleting;

        public AutoCompleteTextBox()
        {
            this.Content = this.inputTextBox;
            this.inputTextBox.TextChanged += this.InputTextBox_TextChanged;
            this.inputTextBox.PreviewKeyDown += this.InputTextBox_PreviewKeyDown;
            this.GotKeyboardFocus += (sender, e) => this.inputTextBox.Focus();
        }

        public event EventHandler<TextConfirmedEventArgs> TextConfirmed;

        public bool IsEditing
        {
            get { return (bool)this.GetValue(IsEditingProperty); }
            set { this.SetValue(IsEditingProperty, value); }
        }

        public string Text
        {
            get { return this.inputTextBox.Text; }
            set { this.inputTextBox.Text = value; }
        }

        private void InputTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var handler = this.TextConfirmed;
                if (handler != null)
                {
                    handler(this, new TextConfirmedEventArgs { Text = this.Text.Trim(), InputKey = e.Key });
                }

                this.IsEditing = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                this.IsEditing = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                this.isCompleting = true;
            }
        }

        private void InputTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.isCompleting || !this.inputTextBox.IsKeyboardFocused)
            {
                this.isCompleting = false;
                return;
            }

            string typed = this.inputTextBox.Text;
            if (string.IsNullOrEmpty(typed) || this.inputTextBox.CaretIndex != typed.Length)
            {
                return;
            }

            string match = MediaLibraries.LocalLibrary.Invoke(mediaLibrary => mediaLibrary.Entities.Person
                .Where(person => person.PersonName != null && person.PersonName.Length > typed.Length && person.PersonName.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase))
                .Select(person => person.PersonName).OrderBy(name => name).FirstOrDefault());
            if (match != null)
            {
                this.isCompleting = true;
                this.inputTextBox.Text = typed + match.Substring(typed.Length);
                this.inputTextBox.Select(typed.Length, match.Length - typed.Length);
            }
        }
    }
}
