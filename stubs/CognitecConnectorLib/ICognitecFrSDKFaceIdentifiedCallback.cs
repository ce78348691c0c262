// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// ICognitecFrSDKFaceIdentifiedCallback: called by the engine for each compared face record with
// its best match and score.
namespace CognitecConnectorLib
{
    public interface ICognitecFrSDKFaceIdentifiedCallback
    {
        void OnFaceIdentified(string bstrOriginFace, string bstrBestMatchedFace, double matchedScore);
    }
}
