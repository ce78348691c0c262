// Stand-in for the suite's core library (Ellemex.Core), which the first commit lacks.
// HRESULT: the COM result codes the parts name; only S_OK (success, 0) is named.
namespace Ellemex.Core
{
    public enum HRESULT
    {
        S_OK = 0,
    }
}
