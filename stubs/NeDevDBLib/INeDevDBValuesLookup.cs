// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// INeDevDBValuesLookup: a result set of the database, read column by column.
namespace NeDevDBLib
{
    public interface INeDevDBValuesLookup
    {
        INeDevDBValues GetValues(NeDevDBValuesType valuesType);
    }
}
