// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// ICognitecFrSDKFaceDetectedCallback: called by the engine for each face found in a photo.
namespace CognitecConnectorLib
{
    public interface ICognitecFrSDKFaceDetectedCallback
    {
        void OnFaceDetected(string bstrFaceName, double posX, double posY, int width, int height);
    }
}
