/*
 * Internal states describing the disc in the burner; eDiscOk is value 0.
 */
namespace Ellemex.Recode.Helper.JobProcessing
{
    enum BurningDiscState
    {
        eDiscOk,
        eNoDisc,
        eDiscTooSmall,
        eDiscNotEmpty,
        eDiscOkRandomAccessNonEmpty,
    }
}
