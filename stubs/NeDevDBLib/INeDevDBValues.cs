// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// INeDevDBValues: a cursor over the values of one column.
namespace NeDevDBLib
{
    public interface INeDevDBValues
    {
        string GetValue();
        bool MoveNext();
    }
}
