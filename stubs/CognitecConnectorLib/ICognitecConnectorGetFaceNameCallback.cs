// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// ICognitecConnectorGetFaceNameCallback: asked by the engine for the name (relative path) of the
// crop image and .fir record it is about to write.
namespace CognitecConnectorLib
{
    public interface ICognitecConnectorGetFaceNameCallback
    {
        string GetFaceName();
    }
}
