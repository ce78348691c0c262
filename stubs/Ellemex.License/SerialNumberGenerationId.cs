// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// SerialNumberGenerationId: the product generation a serial number belongs to; eIgnore: the serial
// names none (the application's generation counts).

namespace Ellemex.License
{
    public enum SerialNumberGenerationId
    {
        eIgnore,
    }
}
