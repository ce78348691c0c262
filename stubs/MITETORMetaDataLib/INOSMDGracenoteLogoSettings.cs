// Stand-in for the native MITETORMetaData component's COM interop: INOSMDGracenoteLogoSettings,
// whether the native CD lookup shows the Gracenote logo.
namespace MITETORMetaDataLib
{
    public interface INOSMDGracenoteLogoSettings
    {
        bool EnableLogo { set; }
    }
}
