/*
 * Gives implementers one read-write integer, UpdateReferenceCounter, for counting nested updates.
 */
namespace Ellemex.Recode.Helper
{
    public interface INestedUpdate
    {
        int UpdateReferenceCounter { get; set; }
    }
}
