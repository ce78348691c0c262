/*
 * Delete options as bit values; for example, History plus Contents gives 3.
 */
namespace RenviDor
{
    public enum NBDeleteType
    {
        eNBDeleteNone = 0,
        eNBDeleteHistory = 1,
        eNBDeleteContents = 2,
        eNBDeleteAllDays = 4,
        eNBDeleteDependents = 8,
        eNBDeleteThisDay = 16
    }
}
