using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Ellemex.Vision.CyvoTor.Localization
{
	/// <summary>
	/// Provides basic localization functionality and provides a binding in XAML.
	/// Inherit from this class if you want to create localization extension with special return values
	/// </summary>
	[MarkupExtensionReturnType(typeof(object))]
	[ContentProperty("Key")]
	public abstract class LocalizeExtension : MarkupExtension
	{
		#region Private Variables
		// Used to find the Resource
		private string _dict;

		private string _key;
		
		// Store the access type
		private ResType _type;

		// The objects the resource is being assigned to.
		private Collection<DependencyObject> m_TargetObjects;
		#endregion

        private Guid _id = Guid.NewGuid();
        
		#region Public Properties

		/// <summary>
		/// This property forces the ouput value to apply a specifiy culture. This is normally
		/// not needed, because the value is determined automatically during runtime.
		/// </summary>
		public string ForceCulture { get; set; }

		/// <summary>
		/// The key to find the resource item.
		/// </summary>
		public string Key
		{
			get { return _key; }
			set { ParseKeyValue(value); }
		}
		
		/// <summary>
		/// The name of the dictionary that is added to the resource path.
		/// </summary>
		public string Dict
		{
			// A null or empty dict name falls back to "Resources".
			get { return _dict ?? "Resources"; }
			set { _dict = string.IsNullOrEmpty(value) ? null : value; }
		}

		/// <summary>
		/// Defines which kind of resource the lookup returns.
		/// </summary>
        public ResType ResType
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// The property this binding is applied to. This could be a string or an image,
		/// basically anything which is available in resource a file
		/// </summary>
        public DependencyProperty TargetProperty { get; private set; }

        public ReadOnlyCollection<DependencyObject> TargetObjects
        {
            get
            {
                // Wraps the live list rather than copying it, so targets added later show up
                // through this view.
                return new ReadOnlyCollection<DependencyObject>(m_TargetObjects);
            }
        }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizeExtension"/> class.
		/// </summary>
		protected LocalizeExtension()
		{
			m_TargetObjects = new Collection<DependencyObject>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizeExtension"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		protected LocalizeExtension(string key) : this()
		{
			ParseKeyValue(key);
		}

		/// <summary>
		/// Returns the forced or default culture
		/// </summary>
		/// <returns></returns>
		protected CultureInfo GetForcedCultureOrDefault()
		{
            CultureInfo culture = null;

            // An empty ForceCulture follows the dictionary culture. An invalid name throws at
            // runtime, but in design mode it falls back to the dictionary culture so the designer
            // can still render.
            if (!string.IsNullOrEmpty(ForceCulture))
            {
                try
                {
                    culture = CultureInfo.GetCultureInfo(ForceCulture);
                }
                catch (ArgumentException ex)
                {
                    if (LocalizeDictionary.GetIsInDesignMode())
                    {
                        culture = LocalizeDictionary.Culture;
                    }
                    else
                    {
                        throw new ArgumentException("Cannot create a CultureInfo with '" + ForceCulture + "'", ex);
                    }
                }
            }
            else
            {
                culture = LocalizeDictionary.Culture;
            }
            return culture;
		}

		/// <summary>
		/// Is call the culture is changed.
		/// </summary>
        protected virtual void LocDictionary_OnCultureChanged()
        {
            SetNewValue(LocalizeDictionary.GetLocizedObject<object>(this.ResType, this.Key, this.GetForcedCultureOrDefault()));
        }

		/// <summary>
		/// Parses the "prefix:key" content and stores accordingly.
		/// </summary>
		/// <param name="value">The content of a "prefix:key" string</param>
		private void ParseKeyValue(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				// Splits at most into three parts. " Strings:Title " gives dict "Strings" and key
				// "Title", and ":Title" gives key "Title" with the default dict. "a:b:c" matches
				// neither branch, so the previous values stay. A null or empty value also leaves
				// the key unchanged.
				string[] keySplit = value.Trim().Split(":".ToCharArray(), 3);
				if (keySplit.Length == 2)
				{
					_dict = string.IsNullOrEmpty(keySplit[0]) ? null : keySplit[0];
					_key = keySplit[1];
				}
				//default prefix
				else if (keySplit.Length == 1)
				{
					_key = keySplit[0];
				}
			}
		}

		#region Implementation of IProvideValueTarget

		/// <summary>
		/// Sets the new value.
		/// </summary>
		/// <param name="newValue">The new value.</param>
		protected void SetNewValue(object newValue)
		{
            // Until ProvideValue has recorded a target and its property, there is nothing to
            // update.
            if (this.m_TargetObjects.Count == 0 || this.TargetProperty == null)
            {
                return;
            }

            foreach (DependencyObject d in this.m_TargetObjects)
            {
                d.SetValue(TargetProperty, newValue);
            }
		}
		#endregion

		#region Overrides of MarkupExtension
		
		/// <summary>
		/// When implemented in a derived class, returns an object that is set as the value of the target property for this markup extension.
		/// </summary>
		/// <returns>
		/// The object value to set on the property where the extension is applied.
		/// </returns>
		/// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			IProvideValueTarget valueTargetProvider = serviceProvider.GetService(typeof (IProvideValueTarget)) as IProvideValueTarget;
			if (valueTargetProvider == null)
			{
				throw new InvalidOperationException("IProvideValueTarget service is unavailable");
			}

            this.TargetProperty = valueTargetProvider.TargetProperty as DependencyProperty;
            if (this.TargetProperty == null)
            {
                // No dependency property yet, for example inside a template. The extension itself
                // is returned so it can be evaluated again later.
                return this;
            }

            // A target that is already recorded is not added again, so repeated ProvideValue calls
            // on the same object don't duplicate updates.
            if (valueTargetProvider.TargetObject is DependencyObject && !m_TargetObjects.Contains((DependencyObject)valueTargetProvider.TargetObject))
            {
                // Subscribes only when the first target is added, so one culture change runs the
                // handler once for all targets. Only Text lookups subscribe here.
                if (m_TargetObjects.Count == 0 && this.ResType == ResType.Text)
                {
                    LocalizeDictionary.OnCultureChanged += LocDictionary_OnCultureChanged;
                }

                this.m_TargetObjects.Add((DependencyObject)valueTargetProvider.TargetObject);
            }

            if (valueTargetProvider.TargetObject is DependencyObject)
            {
                return LocalizeDictionary.GetLocizedObject<object>(this.ResType, this.Key, this.GetForcedCultureOrDefault());
            }
            else
            {
                // A target that is not a DependencyObject, such as a Setter, gets the extension
                // back instead of a value.
                return this;
            }
		}

		#endregion
	}
}
