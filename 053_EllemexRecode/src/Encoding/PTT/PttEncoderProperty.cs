/*
 * Wraps one named property of a transcoder profile container as a typed encoder property. The
 * constructor asks the container once whether the property is supported and read-only. Value reads
 * and writes through the container on every access, passing through the Convert and ConvertBack
 * hooks that subclasses override. Restriction, SupportedRange and SupportedValues share one lazily
 * built cache: whichever is read first asks the container for its current values and fills the
 * cache, and later reads reuse it. PttDoubleProperty and PttLongProperty add number conversion and
 * checks against that cache.
 */
using System;
using System.Collections.Generic;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using System.Runtime.InteropServices;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Recode.Encoding.PTT
{
	public class PttEncoderProperty<T> : EncoderPropertyBase<T>
	{
		protected string _propName;
		protected INMProfilePropertyContainer _container;
		/// <summary>
		/// Stays null until the first restriction query. Once built it is never rebuilt, so later
		/// changes to the container's allowed values are not seen through Restriction,
		/// SupportedRange or SupportedValues.
		/// </summary>
		protected CurrentCache<T> _currentValues;

		/// <summary>
		/// The default hooks are plain casts, so a container value of another runtime type throws
		/// InvalidCastException. The Value getter does not catch that exception, because it only
		/// catches COMException.
		/// </summary>
		protected virtual T Convert(Object value) { return (T)value; }
		protected virtual Object ConvertBack(T value) { return value; }

		/// <summary>
		/// Builds the cache on the first call only. An unsupported property gets an empty cache
		/// whose Restriction keeps its default. For a supported one, the restriction string picks
		/// the shape: a List converts each entry, a Range converts Min, Max and Alignment, and an
		/// unrecognised string is treated as Infinite and also marks the property unsupported.
		/// </summary>
		void RefreshCurrentValues()
		{
			if (_currentValues == null)
			{
				_currentValues = new CurrentCache<T>();

				if (IsSupported)
				{
					var vals = _container.get_CurrentValues(_propName);

					switch (vals.RestrictionType)
					{
						case "RestrictionType.List":
							{
								_currentValues.Restriction = PropertyRestriction.List;
								_currentValues.SupportedValues = new List<T>();
								var list = vals.ValueList;
								// A null ValueList leaves an empty list instead of failing.
								for (int i = 0; list != null && i < list.Count; ++i)
								{
									_currentValues.SupportedValues.Add(Convert(list.get_ValueByIndex(i)));
								}

								break;
							}
						case "RestrictionType.Range":
							{
								_currentValues.Restriction = PropertyRestriction.Range;
								_currentValues.SupportedRange = new SupportedValueRange<T>(Convert(vals.Min), Convert(vals.Max), Convert(vals.Alignment));
								break;
							}
						case "RestrictionType.Infinite":
							{
								_currentValues.Restriction = PropertyRestriction.Infinite;
								break;
							}
						default:
							{
								_currentValues.Restriction = PropertyRestriction.Infinite;
								IsSupported = false;
								break;
							}
					}
				}
			}
		}

		public PttEncoderProperty(INMProfilePropertyContainer container, string propertyName)
		{
			_propName = propertyName;
			_container = container;

			// The container is only asked about read-only for a supported property. An unsupported
			// one reports IsReadOnly false, but the setter still ignores writes to it.
			this.IsSupported = _container.get_IsPropertySupported(propertyName);
			this.IsReadOnly = this.IsSupported && _container.get_IsPropertyReadOnly(propertyName);
		}

        public override T Value
        {
            get
            {
                // When a COM call fails, the error is logged and default(T) is returned, for
                // example 0 for a long. A caller can't tell that from a real zero.
                T propertyValue = default(T);

                try
                {
                    propertyValue = Convert(_container.get_PropertyValue(_propName));
                }
                catch (COMException)
                {
                    Logger.Error("COM Error --> Could not retrieve Value for propname: " + _propName);
                }

                return propertyValue;
            }

            set
            {
                // Writes to unsupported or read-only properties are dropped without any error.
                if (IsSupported && !IsReadOnly)
                    _container.set_PropertyValue(_propName, ConvertBack(value));
            }
        }

		public override PropertyRestriction Restriction
		{
			get 
			{
				RefreshCurrentValues();

				return _currentValues.Restriction;
			}
		}
		public override SupportedValueRange<T> SupportedRange
		{
			get
			{
				RefreshCurrentValues();

				return _currentValues.SupportedRange;
			}
		}
		public override IEnumerable<T> SupportedValues
		{
			get
			{
				RefreshCurrentValues();

				return _currentValues.SupportedValues;
			}
		}
	}

	#region - property types -

	public class PttDoubleProperty : PttEncoderProperty<double>
	{
		protected override double Convert(Object value) { return System.Convert.ToDouble(value); }
		protected override Object ConvertBack(double value) { return value; }

		/// <summary>
		/// With no restriction, every value is accepted. A List restriction is matched through
		/// EqualsToDouble rather than ==, and any other restriction returns false.
		/// </summary>
		public override bool SupportsValue(double value)
		{
            // Reading Restriction builds the shared cache on first use, so the first check may
            // query the container.
            switch (Restriction)
            {
                case PropertyRestriction.Infinite:
                    {
                        return true;
                    }

                case PropertyRestriction.Range:
                    {
                        return RangeHelpers.IsValueInRange(SupportedRange, value);
                    }

                case PropertyRestriction.List:
                    {
                        foreach (double v in SupportedValues)
                        {
                            if (v.EqualsToDouble(value))
                            {
                                return true;
                            }
                        }

                        break;
                    }
            }

            return false;
		}

		public PttDoubleProperty(INMProfilePropertyContainer container, string propertyName) : base(container, propertyName) { }
	}

	public class PttLongProperty : PttEncoderProperty<long>
	{
		protected override long Convert(Object value) { return System.Convert.ToInt64(value); }
		protected override Object ConvertBack(long value) { return value; }

		public override bool SupportsValue(long value)
		{
			// Only the Range case is handled here; every other restriction is left to the base
			// check.
			if (Restriction == PropertyRestriction.Range)
				return RangeHelpers.IsValueInRange(SupportedRange, value);

			return base.SupportsValue(value);
		}

		public PttLongProperty(INMProfilePropertyContainer container, string propertyName) : base(container, propertyName) { }
	}

	#endregion
}
