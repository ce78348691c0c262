// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// CognitecFrSDKClass: the coclass of the face engine. The native engine is not installed here, so
// creating it fails like an unregistered COM class (REGDB_E_CLASSNOTREG), which FaceScanner already
// treats as "face recognition not available" (a COM failure in Initialize).
using System.Runtime.InteropServices;

namespace CognitecConnectorLib
{
    public class CognitecFrSDKClass : ICognitecFrSDK
    {
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public CognitecFrSDKClass()
        {
            throw new COMException("The Cognitec face recognition engine is not available.", ClassNotRegistered);
        }

        public void Initialize(CognitecSettings settings)
        {
            throw new COMException("The Cognitec face recognition engine is not available.", ClassNotRegistered);
        }

        public void DetectFaceFromPhoto(string photoPath, ICognitecConnectorGetFaceNameCallback getFaceNameCallback, ICognitecFrSDKFaceDetectedCallback faceDetectedCallback)
        {
            throw new COMException("The Cognitec face recognition engine is not available.", ClassNotRegistered);
        }

        public void IdentifyFaces(string[] faceRecordPaths, string[] comparedFaceRecordPaths, ICognitecFrSDKFaceIdentifiedCallback faceIdentifiedCallback)
        {
            throw new COMException("The Cognitec face recognition engine is not available.", ClassNotRegistered);
        }

        public void StopDetectFace()
        {
            throw new COMException("The Cognitec face recognition engine is not available.", ClassNotRegistered);
        }

        public void StopIdentifyFace()
        {
            throw new COMException("The Cognitec face recognition engine is not available.", ClassNotRegistered);
        }
    }
}
