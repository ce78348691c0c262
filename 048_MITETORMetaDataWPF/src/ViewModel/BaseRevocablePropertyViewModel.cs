/*
 * Forms the common base for an editable field bound by name to a property of an owner object.
 * Value has no backing field and reads and writes the owner's property through reflection.
 * InitialValue is kept so that RevokeCommand can restore it. ForceNonEditable overrides IsEditable
 * and hides the revoke button, and when lifted it brings back the saved visibility. Subclasses
 * decide what counts as equal to the initial value and what to notify when revoke visibility
 * changes.
 */
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Tools;
using System;
using System.Windows;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public abstract class BaseRevocablePropertyViewModel : ViewModelBase, IRevocablePropertyViewModel
    {
        #region Fields

        private ICommand _revokeCommand;
        #endregion

        #region Constructors

        /// <summary>
        /// PropertyOwner and PropertyName must be set before Value, whose setter writes
        /// initialValue onto the owner by reflection; Value is virtual, so a subclass override runs
        /// here.
        /// </summary>
        public BaseRevocablePropertyViewModel(String propertyName, Object initialValue, Object propertyOwner)
        {
            PropertyOwner = propertyOwner;
            PropertyName = propertyName;
            Value = InitialValue = initialValue;
            // The field starts at the enum default Visible, so this assignment differs and calls
            // the subclass's UpdateViewAfterRevokeVisibilityChanged from within the constructor.
            RevokeVisibility = Visibility.Hidden;
            IsEditable = true;

            // The field already defaults to false, so the setter returns early and saves nothing.
            ForceNonEditable = false;
        }

        #endregion

        #region IRevocablePropertyViewModel

        public Object PropertyOwner { get; protected set; }

        private Boolean _forceNonEditable; 
        public Boolean ForceNonEditable
        {
            get
            {
                return _forceNonEditable;
            }
            set
            {
                if (_forceNonEditable == value)
                {
                    return;
                }

                // Turning the flag on saves the revoke visibility, then drops editing and hides
                // revoke. Turning it off restores the saved visibility unless the value is back to
                // the initial one. IsEditable stays false in both cases.
                _forceNonEditable = value;
                if (ForceNonEditable)
                {
                    LastRevokeVisibility = RevokeVisibility;
                    if (IsEditable)
                    {
                        IsEditable = false;
                    }

                    if (RevokeVisibility == Visibility.Visible)
                    {
                        RevokeVisibility = Visibility.Hidden;
                    }
                }
                else
                {
                    if (IsValueEqualToInitialValue())
                    {
                        RevokeVisibility = Visibility.Hidden;
                    }
                    else
                    {
                        RevokeVisibility = LastRevokeVisibility;
                    }
                }
            }
        }

        public Visibility EditableControlVisibility
        {
            get
            {
                return IsEditable ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Visibility NonEditableControlVisibility
        {
            get
            {
                return !IsEditable ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private Object _initialValue;
        public virtual Object InitialValue
        {
            get
            {
                return _initialValue;
            }
            set
            {
                // Object comparison is by reference, so only the same instance returns early.
                if (_initialValue == value)
                    return;

                _initialValue = value;
                OnPropertyChanged("InitialValue");
            }
        }
        
        /// <summary>
        /// Reads always come from the owner, so changes made to the owner elsewhere show up here.
        /// </summary>
        public virtual Object Value
        {
            get
            {
                return GetModel();
            }

            set
            {
                SetModel(value);
            }
        }

        private Visibility _revokeVisibility;
        public Visibility RevokeVisibility 
        {
            get
            {
                return _revokeVisibility;
            }
            
            set
            {
                if (_revokeVisibility == value)
                    return;

                _revokeVisibility = value;
                UpdateViewAfterRevokeVisibilityChanged();
            }
        }
        
        private Boolean _isEditable;
        public virtual Boolean IsEditable
        {
            get
            {
                return _isEditable;
            }

            set
            {
                // While forced, requests to become editable are ignored and false still applies;
                // equal values are not skipped, so both visibilities are notified each time.
                if (ForceNonEditable)
                {
                    if (value)
                    {
                        return;
                    }
                }

                _isEditable = value;
                OnPropertyChanged("NonEditableControlVisibility");
                OnPropertyChanged("EditableControlVisibility");
            }
        }

        public ICommand RevokeCommand
        {
            get
            {
                if (_revokeCommand == null)
                {
                    _revokeCommand = new RelayCommand((param) =>
                    {
                        // Hides the button and writes InitialValue back onto the owner through the
                        // Value setter.
                        RevokeVisibility = Visibility.Hidden;
                        Value = InitialValue;
                    });
                }

                return _revokeCommand;
            }
        }

        public void Refresh()
        {
            UpdateViewAfterRevokeVisibilityChanged();
        }

        #endregion

        #region Protected methods

        protected Object GetModel()
        {
            // PropertyName must name a public property of the owner; if none is found, GetProperty
            // returns null and this call throws. For example, "Album" reads owner.Album.
            return PropertyOwner.GetType().GetProperty(PropertyName).GetValue(PropertyOwner, null);
        }

        protected void SetModel(Object value)
        {
            PropertyOwner.GetType().GetProperty(PropertyName).SetValue(PropertyOwner, value, null);
        }

        protected abstract Boolean IsValueEqualToInitialValue();
        protected abstract void UpdateViewAfterRevokeVisibilityChanged();

        #endregion

        #region Protected properties

        /// <summary>
        /// Written only when ForceNonEditable turns on, and read back when it turns off.
        /// </summary>
        protected Visibility LastRevokeVisibility { get; set; }
        protected String PropertyName { get; set; }
        protected Object LastValue { get; set; }

        #endregion
    }
}
