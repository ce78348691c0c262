/*
 * Frame durations in whole milliseconds: 1000/25 gives 40, 1000/30 truncates to 33, and 0 is
 * Invalid.
 */
namespace Ellemex.Recode.Helper
{
    enum FrameMSec
    {
        Invalid = 0,
        Fps25 = 40,
        Fps30 = 33
    }
}
