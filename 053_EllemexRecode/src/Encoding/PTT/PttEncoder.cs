/*
 * Wraps a transcoder profile as an encoder with one video encoder and a list of audio encoders,
 * and can dump the profile's settings as text for debugging. The constructor chooses the video
 * encoder by the profile type, grows the profile's audio streams toward the requested count and
 * then wraps every audio stream the profile holds. DumpSettings walks the general, video and audio
 * property containers and lets CheckProperties format each one.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;
using NMTTranscoderLib;
using Ellemex.Recode.Encoding.PTT;
#endregion

namespace Ellemex.Recode.Encoding.PTT
{
	/**********************************************************************
	PttEncoder
	**********************************************************************/
	public abstract class PttEncoder : IEncoder
	{
		/// <summary>
		/// Holds one PttAudioEncoder per profile audio stream, in stream order, filled at the end
		/// of the constructor.
		/// </summary>
		private List<IAudioEncoder> _audioEncoders;

		public INMTranscoderProfileGeneric Profile { get; private set; }
		public RecodeBaseProfile BaseProfile { get; set; }
		public IVideoEncoder Video { get; private set; }
		public IAudioEncoder FirstAudio { get { return Audio(0); } }

		/// <summary>
		/// Out-of-range indexes, negative or past the last stream, return null instead of throwing,
		/// so FirstAudio is null when the list is empty.
		/// </summary>
		public IAudioEncoder Audio(int index)
		{
			if (index < 0 || index >= _audioEncoders.Count)
				return null;

			return _audioEncoders[index];
		}

		public IEncoderProperty<long> TargetSize { get; protected set; }

		public int MaxAudioStreamsSupported { get { return Profile.SupportedAudioStreamCount; } }

		public PttEncoder(INMTranscoderProfileGeneric profile, RecodeBaseProfile baseProfile, 
						  int audioStreamCount)
		{ 
			Profile = profile;
			// A null profile stops construction here, leaving the type, GUID, video and audio
			// encoders unset.
			if (Profile == null)
				return;

			BaseProfile = baseProfile;
			ProfileGUID = BaseProfile.GUID;
			EncoderType = Profile.Type;

			// Only this DVD recompilation profile type gets the DVD video encoder; any other type
			// gets the generic one.
			if (EncoderType == "NMT.ProfileType.Dvd.Recompilation..{614550FC-3CCA-4B74-9411-08141E9743FC}")
				Video = new PttDvdVideoEncoder(this);
			else
				Video = new PttVideoEncoder(this);

			// Streams are added only up to the smaller of the requested and supported counts, and
			// none are removed. For example, with 1 current, 3 requested and 2 supported, one
			// stream is added and the profile ends with 2.
			for (int i = Profile.CurrentAudioStreamCount; 
				 i < audioStreamCount && i < Profile.SupportedAudioStreamCount; ++i)
			{
				Profile.AddAudioStream();
			}

			_audioEncoders = new List<IAudioEncoder>();

			// Wraps every stream the profile now has, which can exceed audioStreamCount when the
			// profile already held more.
			for (int i = 0; i < Profile.CurrentAudioStreamCount; ++i )
				_audioEncoders.Add(new PttAudioEncoder(this, i));
		}

		public string EncoderType { get; private set; }

		public string ProfileGUID { get; private set; }

		// Debugging

		public string DumpSettings()
		{
			if (Profile == null)
				return "not available";

			// The text starts with the profile type, followed by one section per container.
			string settings = Profile.Type + "\n";

			// Only the general section is guarded; a failure there leaves its section out and the
			// dump goes on.
			try
			{
				settings += CheckProperties("General", Profile.PropertyContainer);
			}
			catch (Exception)
			{
				// Well, we're debugging anyways, don't just fail
			}

			// Only the first video container is dumped, and only if the profile supports video at
			// all.
			if (Profile.SupportedVideoStreamCount > 0)
			{
				var videoContainer = Profile.get_VideoPropertyContainer(0);
				settings += CheckProperties("Video", videoContainer);
			}

			// Audio sections follow the streams currently in the profile, not the supported
			// maximum.
			int audioCount = Profile.CurrentAudioStreamCount;
			for (int i = 0; i < audioCount; ++i)
			{
				var audioContainer = Profile.get_AudioPropertyContainer(i);
				settings += CheckProperties(string.Format("Audio track {0}", i), audioContainer);
			}

			return settings;
		}

		/***************************************************************************
		Properties
		***************************************************************************/
		private string CheckProperties(string desc, INMProfilePropertyContainer container)
		{
			var builder = new StringBuilder();
			if ((builder == null) || (container == null))
				return "";

			// Each section is the description line, then for each supported property a "  name =
			// value" line, any restriction detail indented four spaces, and a blank line. Another
			// blank line closes the section.
			builder.AppendLine(desc);
			for (int i = 0; i < container.SupportedPropertyCount; ++i)
			{
				string property = container.get_SupportedPropertyByIndex(i);

				string value = container.get_PropertyValue(property).ToString();
				string desc2 = "";

				var t = container.get_ValueType(property);
				var values = container.get_CurrentValues(property);


				// For the profile-type property the value is compared with known profile ids and a
				// readable label is appended; an unknown id prints the bare value.
				if (property == "NMT.VideoProperty.NDProfileType")
				{
					if (value == NDGuids.CLSID_EllemexDigital_Profile_MPEG4_3GPP)
						desc2 = ", MPEG4_3GPP";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVI_Generic)
						desc2 = ", AVI_Generic";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVC_New_Standard_Mkv)
						desc2 = ", AVC_New_Standard_Mkv";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_NVAVC_New_Standard_Mkv)
						desc2 = ", NVAVC_New_Standard_Mkv";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_IntelAVC_New_Standard_Mkv)
						desc2 = ", EllemexDigital_IntelAVC_New_Standard_Mkv";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_ATIAVC_New_Standard_Mkv)
						desc2 = ", ATIAVC_New_Standard_Mkv";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVC_New_Standard)
						desc2 = ", AVC_New_Standard";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_NVAVC_New_Standard)
						desc2 = ", NVAVC_New_Standard";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_IntelAVC_New_Standard)
						desc2 = ", IntelAVC_New_Standard";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_ATIAVC_New_Standard)
						desc2 = ", ATIAVC_New_Standard";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_FLV)
						desc2 = ", FLV";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_MPEG4_New_Standard)
						desc2 = ", MPEG4_New_Standard";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVC_AppleIPOD25)
						desc2 = ", AVC_AppleIPOD25";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_NVAVC_AppleIPOD25)
						desc2 = ", NVAVC_AppleIPOD25";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_IntelAVC_AppleIPOD25)
						desc2 = ", IntelAVC_AppleIPOD25";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_ATIAVC_AppleIPOD25)
						desc2 = ", ATIAVC_AppleIPOD25";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVC_AppleIPOD40)
						desc2 = ", AVC_AppleIPOD40";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_NVAVC_AppleIPOD40)
						desc2 = ", NVAVC_AppleIPOD40";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_IntelAVC_AppleIPOD40)
						desc2 = ", IntelAVC_AppleIPOD40";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_ATIAVC_AppleIPOD40)
						desc2 = ", ATIAVC_AppleIPOD40";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVC_SonyPSP)
						desc2 = ", AVC_SonyPSP";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_NVAVC_SonyPSP)
						desc2 = ", NVAVC_SonyPSP";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_IntelAVC_SonyPSP)
						desc2 = ", IntelAVC_SonyPSP";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_ATIAVC_SonyPSP)
						desc2 = ", ATIAVC_SonyPSP";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_AVC_SonyPS3)
						desc2 = ", AVC_SonyPS3";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_NVAVC_SonyPS3)
						desc2 = ", NVAVC_SonyPS3";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_IntelAVC_SonyPS3)
						desc2 = ", IntelAVC_SonyPS3";
					else if (value == NDGuids.CLSID_EllemexDigital_Profile_ATIAVC_SonyPS3)
						desc2 = ", ATIAVC_SonyPS3";

					builder.AppendLine("  " + property + " = " + value + desc2);
				}
				else
					builder.AppendLine("  " + property + " = " + value);

				// List restrictions print each non-null allowed value, and range restrictions
				// print alignment, min and max as "alignment: min..max". Other restriction types
				// add nothing, and errors while reading restrictions are ignored so the dump
				// continues.
				try
				{
					switch (values.RestrictionType)
					{
						case "RestrictionType.List":
							var list = values.ValueList;
							for (int j = 0; j < list.Count; ++j)
							{
								var clist = list.get_ValueByIndex(j);
								if (clist != null)
									builder.AppendLine("    " + clist);
							}

							break;

						case "RestrictionType.Range":
							builder.AppendLine(string.Format("    {0}: {1}..{2}",
								values.Alignment, values.Min, values.Max));
							break;
					}
				}
				catch (Exception)
				{
				}

				builder.AppendLine();
			}

			builder.AppendLine();
			return builder.ToString();
		}
	}
}
