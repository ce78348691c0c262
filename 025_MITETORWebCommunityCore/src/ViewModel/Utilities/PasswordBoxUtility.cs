/*
 * Attached properties that let a PasswordBox's Password take part in data binding through
 * BoundPassword. Setting BindPassword to true subscribes to the box's PasswordChanged event. From
 * then on, typed text is copied into BoundPassword, and a BoundPassword change coming from the
 * binding is written into Password. The private UpdatingPassword flag, kept per box, stops the two
 * directions from echoing into each other.
 */
using MITETOR.Utils.Client.Abstract;
using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Core.ViewModel.Utilities
{
        public static class PasswordBoxUtility
        {
            #region Attached BoundPassword Property

            /// <summary>
            /// Defaults to the empty string. The metadata sets no two-way flag, so a binding needs
            /// Mode=TwoWay for typed text to reach its source. WPF only runs the callback when the
            /// value actually changes.
            /// </summary>
            public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached(
                "BoundPassword",
                typeof(string),
                typeof(PasswordBoxUtility),
                new FrameworkPropertyMetadata(string.Empty, OnBoundPasswordChanged));

            #endregion

            #region Private static methods


            /// <summary>
            /// Both directions pass through here: from HandlePasswordChanged with UpdatingPassword
            /// true, and from the binding with it false.
            /// </summary>
            private static void OnBoundPasswordChanged(
                DependencyObject d,
                DependencyPropertyChangedEventArgs e)
            {
                // Handle change to BoundPassword DP...
                PasswordBox box = d as PasswordBox;

                // d can be null so we need to check it
                if (d == null || !GetBindPassword(d))
                {
                    // Boxes whose BindPassword is not true are left alone, so BoundPassword by
                    // itself never writes into Password.
                    return;
                }

                // Since we are updating the BoundPassword
                // DP in the PasswordChanged event handler
                //  we are removing the event handler to 
                //  avoid stack overflow
                box.PasswordChanged -= HandlePasswordChanged;

                string newPassword = (string)e.NewValue;

                // When the change came from the box itself, Password already holds this value, so
                // it is not written back. Otherwise, e.g. the view model sets "abc", the box now
                // shows abc, and with the handler detached no PasswordChanged echo returns to
                // BoundPassword.
                if (!GetUpdatingPassword(box))
                {
                    box.Password = newPassword;
                }

                box.PasswordChanged += HandlePasswordChanged;
            }

            #endregion

            #region Attached BindPassword Property

            /// <summary>
            /// Switch that attaches or detaches the PasswordChanged handler; defaults to false.
            /// </summary>
            public static readonly DependencyProperty BindPassword =
                DependencyProperty.RegisterAttached(
                    "BindPassword",
                    typeof(bool),
                    typeof(PasswordBoxUtility),
                    new PropertyMetadata(false, OnBindPasswordChanged));


            /// <summary>
            ///   Implements the Attached BindPassword Dependency Property
            /// </summary>
            private static void OnBindPasswordChanged(
                DependencyObject dp,
                DependencyPropertyChangedEventArgs e)
            {
                // when the BindPassword attached property is set on a PasswordBox,
                // start listening to its PasswordChanged event

                PasswordBox box = dp as PasswordBox;

                if (box == null)
                {
                    return;
                }

                bool wasBound = (bool)(e.OldValue);
                bool needToBind = (bool)(e.NewValue);

                // Detaching the old subscription before attaching keeps at most one handler per
                // box. Setting true twice does not run this callback, since the value does not
                // change.
                if (wasBound)
                {
                    box.PasswordChanged -= HandlePasswordChanged;
                }

                if (needToBind)
                {
                    box.PasswordChanged += HandlePasswordChanged;
                }
            }

            #endregion

            #region Private static methods

            /// <summary>
            /// SetBoundPassword runs OnBoundPasswordChanged synchronously. The flag set around that
            /// call is how the callback tells this change apart from one made by the binding.
            /// </summary>
            private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
            {
                PasswordBox box = sender as PasswordBox;

                // set a flag to indicate that we are updating the password
                SetUpdatingPassword(box, true);
                // push the new password into the BoundPassword property
                SetBoundPassword(box, box.Password);
                // Reset so the next change coming from the binding is written into the box again.
                SetUpdatingPassword(box, false);
            }

            #endregion

            public static void SetBindPassword(DependencyObject dp, bool value)
            {
                dp.SetValue(BindPassword, value);
            }

            public static bool GetBindPassword(DependencyObject dp)
            {
                return (bool)dp.GetValue(BindPassword);
            }

            public static string GetBoundPassword(DependencyObject dp)
            {
                return (string)dp.GetValue(BoundPassword);
            }

            public static void SetBoundPassword(DependencyObject dp, string value)
            {
                dp.SetValue(BoundPassword, value);
            }

            private static bool GetUpdatingPassword(DependencyObject dp)
            {
                return (bool)dp.GetValue(UpdatingPassword);
            }

            private static void SetUpdatingPassword(DependencyObject dp, bool value)
            {
                dp.SetValue(UpdatingPassword, value);
            }

            /// <summary>
            /// Per-box flag registered without metadata, so it defaults to false; only the private
            /// helpers above read or write it.
            /// </summary>
            private static readonly DependencyProperty UpdatingPassword =
                DependencyProperty.RegisterAttached(
                    "UpdatingPassword",
                    typeof(bool),
                    typeof(PasswordBoxUtility));
        } 
}
