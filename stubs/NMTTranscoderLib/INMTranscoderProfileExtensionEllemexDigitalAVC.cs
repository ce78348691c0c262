// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileExtensionEllemexDigitalAVC: the AVC extension of a generic profile.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileExtensionEllemexDigitalAVC
    {
        void SetEnable8Transform(bool enable);
        void SetEnableBidirectionalPrediction(bool enable);
        void SetEnableCABAC(bool enable);
        void SetEnableDeblocking(bool enable);
        void SetEnableMacroBlocks(bool enable);
        void SetEnableWeightedPrediction(bool enable);
        void SetMaxMotionRangeX(int range);
        void SetMaxMotionRangeY(int range);
        void SetMaxReferenceFrames(int frames);
    }
}
