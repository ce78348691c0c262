// Stand-in for the native NMDataServices component's COM interop: INMDSDirEntryBasicInfo, the attributes,
// size and file times of a directory entry.
namespace NMDataServicesLib
{
    public interface INMDSDirEntryBasicInfo
    {
        uint GetAttributes();
        NMDSInt64 GetFileSize();
        void GetFileTimes(out NMDSTimeStamp creationTime, out NMDSTimeStamp lastWriteTime, out NMDSTimeStamp lastChangedTime);
    }
}
