// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// CognitecSettingsClass: the settings object handed to the engine; it keeps the values set on it.
namespace CognitecConnectorLib
{
    public class CognitecSettingsClass : CognitecSettings
    {
        public double MinEyeDistance { get; set; }

        public double MaxEyeDistance { get; set; }

        public double FaceMatchScore { get; set; }

        public string FaceImageOutputDir { get; set; }

        public string FaceIdentifyRecordOutputDir { get; set; }
    }
}
