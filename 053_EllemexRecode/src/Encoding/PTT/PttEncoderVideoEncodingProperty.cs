/*
 * Specialises the generic property for a profile's video encoding, converting the transcoder's
 * encoding names to VideoEncoding through one static table that every instance shares. It keeps
 * the profile property wrapper so it can also reach the general container. There, NDProfileGUID
 * reads and writes a separate profile-type string, building a new string property on each access.
 * The Mp4 subclass fixes its supported list to H_264 and Mpeg4Asp. On each write it sets that
 * profile GUID and the hardware acceleration mode before storing the encoding.
 */
using System;
using System.Collections.Generic;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding.PTT
{
	internal class PttEncoderVideoEncodingProperty : PttEncoderProperty<VideoEncoding>
	{
		#region Converter

		/// <summary>
		/// The table is static and built once for the type, unlike the factory converters, which
		/// are rebuilt on every call.
		/// </summary>
		protected static PropertyConverter<string, VideoEncoding> _converter = new PropertyConverter<string, VideoEncoding>("", VideoEncoding.Unknown)
		{
			{"Encoding.Video.H263", VideoEncoding.Mpeg4},
			{"Encoding.Video.Avc", VideoEncoding.H_264},
			{"Encoding.Video.Mpeg2", VideoEncoding.Mpeg2},
			{"Encoding.Video.Mpeg4", VideoEncoding.Mpeg4Asp},
			{"Encoding.Video.Wmv9.AdvancedProfile.VC-1", VideoEncoding.VC_1},
			{"Encoding.Video.Wmv9.MainProfile", VideoEncoding.WMV9}
		};
		#endregion

		protected PttProfilePropertyWrapper _propertyWrapper;

		protected override VideoEncoding Convert(Object value) { return _converter.Convert(value); }
		protected override Object ConvertBack(VideoEncoding value) { return _converter.ConvertBack(value); }

		public string NDProfileGUID 
		{
			get
			{
				var ndGUID = new PttEncoderProperty<string>(_propertyWrapper.GeneralPropertyContainer, "NMT.GeneralProperty.NDProfileType");
				if (ndGUID == null) return string.Empty;
				return ndGUID.Value;
			}

			// Null or empty input is ignored, and any exception during the write is swallowed. A
			// failed write leaves the previous profile type in place without notice.
			set
			{
				if (!String.IsNullOrEmpty(value))
				{
					try
					{
						var ndGUID = new PttEncoderProperty<string>(_propertyWrapper.GeneralPropertyContainer, "NMT.GeneralProperty.NDProfileType");
						if (ndGUID != null )
						{
							ndGUID.SetValueIfSupported(value);
						}
					}
					catch (Exception) { }
				}
			}
		}

		public PttEncoderVideoEncodingProperty(PttProfilePropertyWrapper propertyWrapper)
			: base(propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.Encoding")
		{
			_propertyWrapper = propertyWrapper;
		}
	}

	internal class PttMp4VideoEncodingProperty : PttEncoderVideoEncodingProperty
	{
		private PttEncoder _encoder;
		public PttMp4VideoEncodingProperty(PttProfilePropertyWrapper propertyWrapper, PttEncoder encoder) : base(propertyWrapper)
		{
			_encoder = encoder;
			// force to custom values to be able to write value while till using this property
			Restriction = PropertyRestriction.List;
		}

		public override VideoEncoding Value
		{
			set
			{
				// The profile GUID is set first, from the requested encoding and the encoder's
				// base profile. The base Value setter runs last.
				NDProfileGUID = NDGuids.GetMp4GUID(value, _encoder.BaseProfile);

			    // When acceleration is off in the base profile, None is written, which replaces
			    // any mode set earlier.
			    HardwareAccelerationMode hwaMode = _encoder.BaseProfile.HardwareAcceleration
			                                           ? EncoderGlobalSettings.GetInstance().DefaultHwaMode
			                                           : HardwareAccelerationMode.None;
			    PttEncoderPropertyFactory.CreateHWAModeProperty(_propertyWrapper.GeneralPropertyContainer)
                    .SetValueIfSupported(hwaMode);
				
				base.Value = value;
			}

			get { return base.Value; }
		}
			
		/// <summary>
		/// The write goes through the overridden Value setter, so the GUID and acceleration mode
		/// are updated too. A value outside the fixed list is rejected and the method returns
		/// false.
		/// </summary>
		public override bool SetValueIfSupported(VideoEncoding value)
		{
			if (!IsSupported) return false;

			bool supported = SupportsValue(value);
			if (supported)
				Value = value;

			return supported;
		}

		/// <summary>
		/// This fixed list never asks the container, so it bypasses the restriction cache.
		/// </summary>
		public override IEnumerable<VideoEncoding> SupportedValues
		{
			get
			{
				yield return VideoEncoding.H_264;
				yield return VideoEncoding.Mpeg4Asp;
			}
		}
	}
}
