// Stand-in for the native disc format detector's COM interop (AppFormatCOM.Interop), which the first commit lacks.
// AppFormatDetectorClass: detects the format and the copy protection of a disc. The detector is not installed, so creating
// it fails like an unregistered class (REGDB_E_CLASSNOTREG); the DVD import then fails: no disc passes the
// copy-protection check without the detector.
using System.Runtime.InteropServices;
namespace AppFormatCOM.Interop
{
    public class AppFormatDetectorClass
    {
        public AppFormatDetectorClass()
        {
            throw new COMException("The native disc format detector is not available.", unchecked((int)0x80040154));
        }

        public AppFormat Detect(string path)
        {
            throw new COMException("The native disc format detector is not available.", unchecked((int)0x80040154));
        }
    }
}
