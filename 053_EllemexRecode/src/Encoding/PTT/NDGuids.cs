using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding.PTT
{
    /// <summary>
    /// The ids of the profiles of the suite's own video encoder ("EllemexDigital") that the
    /// transcoder's NDProfileType property takes: an H.264 profile in a software, NVIDIA, Intel or
    /// ATI variant for each kind of output, and the MPEG-4, AVI and FLV profiles. The transcoder names
    /// them itself; here each id is its profile's name.
    /// </summary>
    public static class NDGuids
    {
        public const string CLSID_EllemexDigital_Profile_AVC_New_Standard = "EllemexDigital.Profile.AVC_New_Standard";
        public const string CLSID_EllemexDigital_Profile_AVC_New_Standard_Mkv = "EllemexDigital.Profile.AVC_New_Standard_Mkv";
        public const string CLSID_EllemexDigital_Profile_AVC_AppleIPOD25 = "EllemexDigital.Profile.AVC_AppleIPOD25";
        public const string CLSID_EllemexDigital_Profile_AVC_AppleIPOD40 = "EllemexDigital.Profile.AVC_AppleIPOD40";
        public const string CLSID_EllemexDigital_Profile_AVC_SonyPSP = "EllemexDigital.Profile.AVC_SonyPSP";
        public const string CLSID_EllemexDigital_Profile_AVC_SonyPS3 = "EllemexDigital.Profile.AVC_SonyPS3";
        public const string CLSID_EllemexDigital_Profile_NVAVC_New_Standard = "EllemexDigital.Profile.NVAVC_New_Standard";
        public const string CLSID_EllemexDigital_Profile_NVAVC_New_Standard_Mkv = "EllemexDigital.Profile.NVAVC_New_Standard_Mkv";
        public const string CLSID_EllemexDigital_Profile_NVAVC_AppleIPOD25 = "EllemexDigital.Profile.NVAVC_AppleIPOD25";
        public const string CLSID_EllemexDigital_Profile_NVAVC_AppleIPOD40 = "EllemexDigital.Profile.NVAVC_AppleIPOD40";
        public const string CLSID_EllemexDigital_Profile_NVAVC_SonyPSP = "EllemexDigital.Profile.NVAVC_SonyPSP";
        public const string CLSID_EllemexDigital_Profile_NVAVC_SonyPS3 = "EllemexDigital.Profile.NVAVC_SonyPS3";
        public const string CLSID_EllemexDigital_Profile_IntelAVC_New_Standard = "EllemexDigital.Profile.IntelAVC_New_Standard";
        public const string CLSID_EllemexDigital_Profile_IntelAVC_New_Standard_Mkv = "EllemexDigital.Profile.IntelAVC_New_Standard_Mkv";
        public const string CLSID_EllemexDigital_Profile_IntelAVC_AppleIPOD25 = "EllemexDigital.Profile.IntelAVC_AppleIPOD25";
        public const string CLSID_EllemexDigital_Profile_IntelAVC_AppleIPOD40 = "EllemexDigital.Profile.IntelAVC_AppleIPOD40";
        public const string CLSID_EllemexDigital_Profile_IntelAVC_SonyPSP = "EllemexDigital.Profile.IntelAVC_SonyPSP";
        public const string CLSID_EllemexDigital_Profile_IntelAVC_SonyPS3 = "EllemexDigital.Profile.IntelAVC_SonyPS3";
        public const string CLSID_EllemexDigital_Profile_ATIAVC_New_Standard = "EllemexDigital.Profile.ATIAVC_New_Standard";
        public const string CLSID_EllemexDigital_Profile_ATIAVC_New_Standard_Mkv = "EllemexDigital.Profile.ATIAVC_New_Standard_Mkv";
        public const string CLSID_EllemexDigital_Profile_ATIAVC_AppleIPOD25 = "EllemexDigital.Profile.ATIAVC_AppleIPOD25";
        public const string CLSID_EllemexDigital_Profile_ATIAVC_AppleIPOD40 = "EllemexDigital.Profile.ATIAVC_AppleIPOD40";
        public const string CLSID_EllemexDigital_Profile_ATIAVC_SonyPSP = "EllemexDigital.Profile.ATIAVC_SonyPSP";
        public const string CLSID_EllemexDigital_Profile_ATIAVC_SonyPS3 = "EllemexDigital.Profile.ATIAVC_SonyPS3";
        public const string CLSID_EllemexDigital_Profile_MPEG4_3GPP = "EllemexDigital.Profile.MPEG4_3GPP";
        public const string CLSID_EllemexDigital_Profile_AVI_Generic = "EllemexDigital.Profile.AVI_Generic";
        public const string CLSID_EllemexDigital_Profile_FLV = "EllemexDigital.Profile.FLV";
        public const string CLSID_EllemexDigital_Profile_MPEG4_New_Standard = "EllemexDigital.Profile.MPEG4_New_Standard";

        /// <summary>
        /// Whether the profile can be encoded by the graphics hardware: H.264 in an MP4, M4V or MKV
        /// container.
        /// </summary>
        public static bool IsHWASupported(RecodeBaseProfile profile)
        {
            var container = profile.ContainerID.ID;
            return profile.VideoFormatID.ID == VideoEncoding.H_264
                   && (container == ContainerFormats.Mp4 || container == ContainerFormats.M4V || container == ContainerFormats.Mkv);
        }

        /// <summary>
        /// The H.264 profile for an MKV container, in the variant of the hardware the profile asks
        /// for.
        /// </summary>
        public static string GetMkvGUID(RecodeBaseProfile profile)
        {
            switch (HardwareOf(profile))
            {
                case HardwareAccelerationMode.Nvidia:
                    return CLSID_EllemexDigital_Profile_NVAVC_New_Standard_Mkv;
                case HardwareAccelerationMode.Intel:
                    return CLSID_EllemexDigital_Profile_IntelAVC_New_Standard_Mkv;
                case HardwareAccelerationMode.ATI:
                    return CLSID_EllemexDigital_Profile_ATIAVC_New_Standard_Mkv;
                default:
                    return CLSID_EllemexDigital_Profile_AVC_New_Standard_Mkv;
            }
        }

        /// <summary>
        /// The profile for an MP4 container: MPEG-4 SP/ASP, or H.264 in the variant of the hardware
        /// the profile asks for.
        /// </summary>
        public static string GetMp4GUID(VideoEncoding encoding, RecodeBaseProfile profile)
        {
            if (encoding != VideoEncoding.H_264)
            {
                return CLSID_EllemexDigital_Profile_MPEG4_New_Standard;
            }
            switch (HardwareOf(profile))
            {
                case HardwareAccelerationMode.Nvidia:
                    return CLSID_EllemexDigital_Profile_NVAVC_New_Standard;
                case HardwareAccelerationMode.Intel:
                    return CLSID_EllemexDigital_Profile_IntelAVC_New_Standard;
                case HardwareAccelerationMode.ATI:
                    return CLSID_EllemexDigital_Profile_ATIAVC_New_Standard;
                default:
                    return CLSID_EllemexDigital_Profile_AVC_New_Standard;
            }
        }

        private static HardwareAccelerationMode HardwareOf(RecodeBaseProfile profile)
        {
            return profile.HardwareAcceleration && IsHWASupported(profile)
                ? EncoderGlobalSettings.GetInstance().DefaultHwaMode
                : HardwareAccelerationMode.None;
        }
    }
}
