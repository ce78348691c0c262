// Stand-in for the native Cognitec FaceVACS connector's COM interop (CognitecConnectorLib), which the first commit lacks.
// CognitecSettings: the engine's settings: eye distances, match score and the output folders of
// crop images and .fir records.
namespace CognitecConnectorLib
{
    public interface CognitecSettings
    {
        double MinEyeDistance { get; set; }

        double MaxEyeDistance { get; set; }

        double FaceMatchScore { get; set; }

        string FaceImageOutputDir { get; set; }

        string FaceIdentifyRecordOutputDir { get; set; }
    }
}
