// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// SerialFormat_Flag: the form IAbstractSerialNumber.GetFormattedSerialString writes a serial in.

namespace Ellemex.License
{
    public enum SerialFormat_Flag
    {
        SERIAL_FORMAT_DEFAULT,
    }
}
