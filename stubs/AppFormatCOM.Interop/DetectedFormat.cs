// Stand-in for the native disc format detector's COM interop (AppFormatCOM.Interop), which the first commit lacks.
// DetectedFormat: what the plain detector found for the folder it was given: the copy protections seen.
namespace AppFormatCOM.Interop
{
    internal class DetectedFormat : AppFormat
    {
        public DetectedFormat(ProtectionTypes protectionTypesMask)
        {
            ProtectionTypesMask = protectionTypesMask;
        }

        public ProtectionTypes ProtectionTypesMask { get; private set; }
    }
}
