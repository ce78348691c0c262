// Stand-in for the native disc format detector's COM interop (AppFormatCOM.Interop), which the first commit lacks.
// AppFormat: what the detector found on a disc.
namespace AppFormatCOM.Interop
{
    public interface AppFormat
    {
        ProtectionTypes ProtectionTypesMask { get; }
    }
}
