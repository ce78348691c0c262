using System;
using System.Linq;
using System.Windows;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// This is the abstract base class for all property presenters the property view supports
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ProfilePropertyPresenterBase<T> : NotifyPropertyBase
    {
        /// <summary>
        /// Optional callback, invoked after the property change notification on every reported
        /// change.
        /// </summary>
        protected Action<ProfilePropertyPresenterBase<T>> OnValueChanged;

        // This method has to be called everytime the user changes its selection in the UI
        protected void ReportValueChanged()
        {
            // Bindings are notified before the callback so the callback sees the UI already
            // updated.
            OnPropertyChanged("Value");

            if (OnValueChanged != null)
            {
                OnValueChanged(this);
            }
        }
        public virtual T Value { get; set; }

        public abstract Visibility Visibility { get; }
    }

    /// <summary>
    /// List presenter class for utilizing 
    /// config parameters via lists in the UI
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListPropertyPresenter<T> : ProfilePropertyPresenterBase<T>
    {
        /// <summary>
        /// Factory method to create a list based presenter
        /// to provide the encoder dependend on a given encoder property
        /// </summary>
        /// <param name="masterAttribute"></param>
        /// <param name="attribute"></param>
        /// <param name="EncoderProperty"></param>
        /// <param name="onValueChanged"></param>
        /// <returns></returns>
        public static ListPropertyPresenter<T> Create(ProfileAttribute<T> masterAttribute, ProfileAttribute<T> attribute, IEncoderProperty<T> EncoderProperty, Action<ProfilePropertyPresenterBase<T>> onValueChanged)
        {
            // The item list is built from the master attribute and what the encoder property
            // allows, then handed to the common factory.
            return ListPropertyPresenter<T>.Create(attribute, ViewFactory.EncoderDependantView<T>(masterAttribute, EncoderProperty), onValueChanged);
        }

        /// <summary>
        /// Factory method to create a list based presenter
        /// to provide the encoder dependend on a given encoder property
        /// </summary>
        /// <param name="masterAttribute"></param>
        /// <param name="attribute"></param>
        /// <param name="EncoderProperty"></param>
        /// <param name="onValueChanged"></param>
        /// <returns></returns>
        public static ListPropertyPresenter<T> Create(ProfileAttribute<T> masterAttribute, ProfileAttribute<T> attribute, IEncoderProperty<int> EncoderProperty, Action<ProfilePropertyPresenterBase<T>> onValueChanged)
        {
            return ListPropertyPresenter<T>.Create(attribute, ViewFactory.EncoderDependantView<T>(masterAttribute, EncoderProperty), onValueChanged);
        }

        /// <summary>
        /// Factory method to create a list based presenter
        /// to provide the encoder dependend on a given encoder property
        /// </summary>
        /// <param name="masterAttribute"></param>
        /// <param name="attribute"></param>
        /// <param name="EncoderProperty"></param>
        /// <param name="onValueChanged"></param>
        /// <returns></returns>
        public static ListPropertyPresenter<T> Create(ProfileAttribute<T> masterAttribute, ProfileAttribute<T> attribute, IEncoderProperty<double> EncoderProperty, Action<ProfilePropertyPresenterBase<T>> onValueChanged)
        {
            return ListPropertyPresenter<T>.Create(attribute, ViewFactory.EncoderDependantView<T>(masterAttribute, EncoderProperty), onValueChanged);
        }

        /// <summary>
        /// Factory method to create an empty list based presenter
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="items"></param>
        /// <param name="onValueChanged"></param>
        /// <returns></returns>
        public static ListPropertyPresenter<T> Create(ProfileAttribute<T> attribute, System.ComponentModel.ICollectionView items, Action<ProfilePropertyPresenterBase<T>> onValueChanged)
        {
            // The constructor stores the callback, so correcting the selection below may raise it
            // once during creation.
            ListPropertyPresenter<T> presenter = new ListPropertyPresenter<T>(attribute, items, onValueChanged);
            
            // gets the selected value from the items and the current value
            presenter.Value = ViewFactory.UpdateCurrentSelection<T>(presenter.Items, presenter.Value);
        
            return presenter;
        }

        /// <summary>
        /// Factory method to create an empty list based presenter
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="items"></param>
        /// <param name="onValueChanged"></param>
        /// <returns></returns>
        public static ListPropertyPresenter<T> CreateSimple(ProfileAttribute<T> attribute, System.ComponentModel.ICollectionView items, Action<ProfilePropertyPresenterBase<T>> onValueChanged)
        {
            ListPropertyPresenter<T> presenter = new ListPropertyPresenter<T>(attribute, items, onValueChanged);

            // gets the selected value from the items and the current value
            presenter.Value = ViewFactory.UpdateCurrentSelectionSimpleType<T>(presenter.Items, presenter.Value);

            return presenter;
        }

        /// <summary>
        /// Private constructor - enforces the presenter to be created through the factory method
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="items"></param>
        /// <param name="onValueChanged"></param>
        private ListPropertyPresenter(ProfileAttribute<T> attribute, System.ComponentModel.ICollectionView items, Action<ProfilePropertyPresenterBase<T>> onValueChanged)
        {
            Attribute = attribute;
            Items = items;

            OnValueChanged = onValueChanged;
        }

        protected ProfileAttribute<T> Attribute { get; set; }
        public override Visibility Visibility
        {
            get
            {
                // A null or empty list collapses the control, since there is nothing to choose.
                if ((Items == null) || Items.IsEmpty)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        public System.ComponentModel.ICollectionView Items { get; protected set; }
        public override T Value
        {
            get { return Attribute.ID; }
            set
            {
                // only store if different to old value
                if (!Attribute.ID.Equals(value))
                {
                    Attribute.ID = value;

                    // Raised only on a real change, so setting the same value twice notifies once.
                    ReportValueChanged();
                }
            }
        }
    }

    /// <summary>
    /// Bool property presenter for handling bool
    /// config settings in the Ui
    /// </summary>
    public class BoolPropertyPresenter : ProfilePropertyPresenterBase<bool>
    {
        /// <summary>
        /// Constructor to create a bool based presenter
        /// </summary>
        /// <param name="masterAttribute"></param>
        /// <param name="attribute"></param>
        /// <param name="encoderProperty"></param>
        /// <param name="onValueChanged"></param>
        public BoolPropertyPresenter(ProfileAttribute<int?> masterAttribute, ProfileAttribute<int?> attribute, IEncoderProperty<int> encoderProperty, Action<ProfilePropertyPresenterBase<bool>> onValueChanged)
        {
            Attribute = attribute;
            OnValueChanged = onValueChanged;

            // Starts disabled and collapsed; only one or both supported values reveal it.
            IsEnabled = false;

            ProfileAttributeExtended<int?> extendedMasterAttribute = masterAttribute as ProfileAttributeExtended<int?>;
            if (extendedMasterAttribute != null && encoderProperty != null && encoderProperty.IsSupported)
            {
                // An attribute without a value stays hidden regardless of encoder support.
                if (attribute.ID.HasValue)
                {
                    // get supported vaues
                    int?[] supportedValues = extendedMasterAttribute.SupportedIDs.ToArray();

                    // use exlusive OR to find out which value is supported
                    bool supportsTrue = encoderProperty.SupportsValue(1) && supportedValues.Contains(1);
                    bool supportsFalse = encoderProperty.SupportsValue(0) && supportedValues.Contains(0);

                    // Exactly one allowed value: force it and show the control, but keep it
                    // disabled so the user cannot pick the other.
                    if (supportsTrue != supportsFalse)
                    {
                        // only one is supported, select supported value
                        Value = supportsTrue;

                        _visibility = Visibility.Visible;
                    }
                    else if (supportsTrue)
                    {
                        // in case both are supported just make this selectable
                        if (supportsFalse)
                        {
                            IsEnabled = true;
                            _visibility = Visibility.Visible;
                        }

                    }
                } //attribute.ID.HasValue
            }
        }

        private ProfileAttribute<int?> Attribute{ get; set; }
        private Visibility _visibility = Visibility.Collapsed;
        public override Visibility Visibility { get { return _visibility; } }
        public bool IsEnabled { get; private set; }
        public override bool Value
        {
            get 
            {
                int? id = Attribute.ID;

                // Only a stored 1 reads as true; null and any other number read as false.
                return (id.GetValueOrDefault() == 1) && id.HasValue;
            }
            set
            {
                // Stores 1 or 0, replacing null, so an unset attribute becomes set on the first
                // write.
                int iValue = value ? 1 : 0;
                // only store if different to old value
                if (!Attribute.ID.Equals(iValue))
                {
                    Attribute.ID = iValue;

                    ReportValueChanged();
                }
            }
        }
    }

    public class TextIntPropertyPresenter : ProfilePropertyPresenterBase<string>
    {
        public TextIntPropertyPresenter(ProfileAttribute<int?> attribute, IEncoderProperty<int> encoderProperty, Action<ProfilePropertyPresenterBase<string>> onValueChanged)
        {
            Attribute = attribute;
            OnValueChanged = onValueChanged;
            _encoderProperty = encoderProperty;

            if (encoderProperty != null && encoderProperty.IsSupported)
            {
                // Shown only when the encoder supports the property and the attribute already
                // holds a value.
                if (attribute.ID.HasValue)
                {
                    _visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private ProfileAttribute<int?> Attribute { get; set; }
        private IEncoderProperty<int> _encoderProperty;
        private Visibility _visibility = Visibility.Collapsed;
        public override Visibility Visibility{ get { return _visibility; } }
        public override string Value
        {
            get 
            {
                // A null ID yields an empty string.
                return Attribute.ID.ToString();
            }
            set
            {
                // Throws on a null ID before parsing; the initial value is otherwise overwritten
                // by TryParse.
                int val = (int)Attribute.ID;

                if (int.TryParse(value, out val))
                {
                    // Parsed input is snapped to the nearest value the encoder accepts, so the
                    // stored number may differ from what was typed.
                    val = NumericPropertiesHelper.GetBestMatchingValue(_encoderProperty, val, false);

                    Attribute.ID = val;
                }
                
                // Raised even when parsing fails, so the binding re-reads and shows the unchanged
                // stored value.
                ReportValueChanged();
            }
        }
    }
}
