// Stand-in for the native MITETORMetaData component's COM interop: INOSMDCdLookup, the native CD
// lookup (Gracenote) and its genre list.
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public interface INOSMDCdLookup
    {
        void Init(bool flag, object arg1, object arg2);
        INMCFConstStringStringDictionary GetGenreMapping();
    }
}
