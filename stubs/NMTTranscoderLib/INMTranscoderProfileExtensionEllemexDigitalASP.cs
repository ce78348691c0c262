// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileExtensionEllemexDigitalASP: the MPEG-4 ASP extension of a generic profile.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileExtensionEllemexDigitalASP
    {
        void SetEnable4MV(bool enable);
        void SetEnableBVOP(bool enable);
        void SetEnableQPEL(bool enable);
        void SetEnableUMV(bool enable);
        void SetMaxHorizontalMotionRange(int range);
        void SetMaxVeritalMotionRange(int range);
    }
}
