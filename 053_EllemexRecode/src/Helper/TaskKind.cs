/*
 * Internal task kinds; Undefined is value 0 and FrameStepping is 1.
 */
namespace Ellemex.Recode.Helper
{
    enum TaskKind
    {
        Undefined,
        FrameStepping,
    }
}
