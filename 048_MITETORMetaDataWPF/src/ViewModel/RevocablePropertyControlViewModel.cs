/*
 * Backs one revocable text property shown in a single control. Whenever Value changes it is
 * compared with InitialValue as a string, with null and non-string values counted as empty. A
 * revoke button is shown only while they differ, and the control's width shrinks by that button's
 * width. Each change is reported to the owner through PropertyValueChanged with the property name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class RevocablePropertyControlViewModel : BaseRevocablePropertyViewModel, IRevocablePropertyControlViewModel
    {
        #region Fields

        private int _width;
        private bool _isEnabled;
        private IList<string> _possibleValues;

        #endregion

        #region Constructors

        public RevocablePropertyControlViewModel(string propertyName, string initialValue, object propertyOwner) : base(propertyName, initialValue, propertyOwner)
        {
            IsEnabled = true;
            PossibleValues = new List<string>();
        }

        #endregion

        #region CommonMethods

        /// <summary>
        /// A value that is not a string becomes empty through the as-cast. Example: initial null
        /// and value "" compare equal, so the revoke button stays hidden.
        /// </summary>
        protected override bool IsValueEqualToInitialValue()
        {
            var valueAsString = Value as string ?? String.Empty;
            var initialValueAsString = InitialValue as string ?? String.Empty;

            return valueAsString == initialValueAsString;
        }

        /// <summary>
        /// The two width properties derive from RevokeVisibility, so they must be re-announced with
        /// it.
        /// </summary>
        protected override void UpdateViewAfterRevokeVisibilityChanged()
        {
            OnPropertyChanged("Value");
            OnPropertyChanged("RevokeVisibility");
            OnPropertyChanged("PropertyControlWidth");
            OnPropertyChanged("RevokeButtonWidth");
        }

        #endregion

        #region NotifyOwnerAboutEdit

        public event Action<string> PropertyValueChanged;

        #endregion

        #region Bindable Properties

        public IList<string> PossibleValues
        {
            get
            {
                return _possibleValues;
            }
            set
            {
                if (_possibleValues == value)
                {
                    return;
                }

                _possibleValues = value;
                OnPropertyChanged("PossibleValues");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // Compares through the property getter. It also raises the two visibility names,
                // which depend on IsEnabled.
                if (IsEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
                OnPropertyChanged("NonEditableControlVisibility");
                OnPropertyChanged("EditableControlVisibility");
            }
        }

        public override Object InitialValue
        {
            get
            {
                return base.InitialValue;
            }
            set
            {
                base.InitialValue = value;
            }
        }

        public override Object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // This is reference equality on object, so a different string instance with the
                // same text still passes and is stored.
                if (Value == value)
                {
                    return;
                }

                base.Value = value;

                // Runs after base.Value is set, because the comparison reads the new Value.
                if (IsValueEqualToInitialValue())
                {
                    RevokeVisibility = Visibility.Hidden;
                }
                else
                {
                    RevokeVisibility = Visibility.Visible;
                }

                if (PropertyValueChanged != null)
                {
                    // The owner hears about the edit before bindings get the Value notice.
                    PropertyValueChanged(PropertyName);
                }

                OnPropertyChanged("Value");
            }
        }

        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width == value)
                {
                    return;
                }

                _width = value;
                // Only PropertyControlWidth is announced, because that is the width the control
                // binds to.
                OnPropertyChanged("PropertyControlWidth");
            }
        }

        public int PropertyControlWidth
        {
            get
            {
                // Example: Width 200 with the revoke button visible gives 180; with it hidden,
                // 200. A Width below 20 gives a negative result while the button is visible.
                return Width - RevokeButtonWidth;
            }
        }

        public int RevokeButtonWidth
        {
            get
            {
                if (RevokeVisibility == Visibility.Visible)
                {
                    return 20;
                }

                return 0;
            }
        }

        #endregion
    }
}
