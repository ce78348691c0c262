// Stand-in for the native MITETORMetaData component's COM interop: the NOSMDCdId coclass, the native
// CD lookup. The native component is not available here: creating it fails like an unregistered
// class (REGDB_E_CLASSNOTREG), which the song editor turns into an empty genre list.
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace MITETORMetaDataLib
{
    public class NOSMDCdIdClass : INOSMDCdLookup, INOSMDGracenoteLogoSettings
    {
        public NOSMDCdIdClass()
        {
            throw new COMException("The native MITETORMetaData component is not available.", unchecked((int)0x80040154));
        }

        public bool EnableLogo
        {
            set { throw new COMException("The native MITETORMetaData component is not available.", unchecked((int)0x80040154)); }
        }

        public void Init(bool flag, object arg1, object arg2)
        {
            throw new COMException("The native MITETORMetaData component is not available.", unchecked((int)0x80040154));
        }

        public INMCFConstStringStringDictionary GetGenreMapping()
        {
            throw new COMException("The native MITETORMetaData component is not available.", unchecked((int)0x80040154));
        }
    }
}
