/*
 * Exposes one audio quality value that is backed by one of two profile properties, the VBR quality
 * or the normal quality, depending on the current bitrate mode. Every getter and the setter call
 * GetCurrentProperty each time, so switching the bitrate mode changes which stored value is read
 * and written. A value set in one mode is therefore not seen in the other.
 */
#region using

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding;
using NMTTranscoderLib;
using Ellemex.Recode.Encoding.PTT;
#endregion


namespace Ellemex.Recode.Encoding.PTT
{
	internal class PttAudioQualityProperty : EncoderPropertyBase<double>
	{
		private readonly PttDoubleProperty _normalQuality;
		private readonly PttDoubleProperty _vbrQuality;
		private readonly IEncoderProperty<BitrateMode> _bitrateModeProperty;

		public PttAudioQualityProperty(INMProfilePropertyContainer container, 
									   IEncoderProperty<BitrateMode> bitrateModeProperty)
		{
			_normalQuality = new PttDoubleProperty(container, "NMT.AudioProperty.Quality");
			_vbrQuality = new PttDoubleProperty(container, "NMT.AudioProperty.VbrQuality");
			_bitrateModeProperty = bitrateModeProperty;

			IsReadOnly = false;
		}

		/// <summary>
		/// VBR quality is picked only when a bitrate mode property was passed in, the profile
		/// supports VBR quality and the mode is VBR. A non-VBR mode or an unsupported VBR property
		/// falls back to the normal quality.
		/// </summary>
		private PttDoubleProperty GetCurrentProperty()
		{
			if (_bitrateModeProperty != null)
			{
				if (_vbrQuality.IsSupported && 
					_bitrateModeProperty.Value == BitrateMode.VBR)
				{
					return _vbrQuality;
				}
			}

			return _normalQuality;

		}

		public override double Value
		{
			get
			{
				var property = GetCurrentProperty();
				if (property == null)
					return 0;

				return property.Value;
			}
			set
			{
				// The write is dropped silently unless both this wrapper and the selected property
				// are supported and writable.
				if (IsSupported && !IsReadOnly)
				{
					var property = GetCurrentProperty();
					if ((property != null) &&
						property.IsSupported && !property.IsReadOnly)
					{
						property.Value = value;
					}
				}
			}
		}

		public override SupportedValueRange<double> SupportedRange
		{
			get
			{
				var property = GetCurrentProperty();

				if (property == null)
					return null;

				return property.SupportedRange;
			}
		}

		public override System.Collections.Generic.IEnumerable<double> SupportedValues
		{
			get
			{
				var property = GetCurrentProperty();

				if (property == null)
					return null;

				return property.SupportedValues;
			}
		}

		public override PropertyRestriction Restriction
		{
			get
			{
				var property = GetCurrentProperty();

				if (property == null)
					return PropertyRestriction.Infinite;

				return property.Restriction;
			}
		}

		public override bool IsSupported
		{
			get
			{
				var property = GetCurrentProperty();

				if (property == null)
					return false;

				return property.IsSupported;
			}
		}

		/// <summary>
		/// With a Range restriction the check uses the selected property's range; list and other
		/// restrictions go to the base check.
		/// </summary>
		public override bool SupportsValue(double value)
		{
			if (Restriction != PropertyRestriction.Range)
				return base.SupportsValue(value);

			return RangeHelpers.IsValueInRange(SupportedRange, value);
		}
	}
}
