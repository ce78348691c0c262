// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// ICognitecFrSDK: the face engine: it detects faces in a photo (a crop image and a .fir record per
// face) and compares .fir records.
namespace CognitecConnectorLib
{
    public interface ICognitecFrSDK
    {
        void Initialize(CognitecSettings settings);

        void DetectFaceFromPhoto(string photoPath, ICognitecConnectorGetFaceNameCallback getFaceNameCallback, ICognitecFrSDKFaceDetectedCallback faceDetectedCallback);

        void IdentifyFaces(string[] faceRecordPaths, string[] comparedFaceRecordPaths, ICognitecFrSDKFaceIdentifiedCallback faceIdentifiedCallback);

        void StopDetectFace();

        void StopIdentifyFace();
    }
}
