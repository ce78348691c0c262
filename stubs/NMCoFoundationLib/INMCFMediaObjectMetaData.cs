// Stand-in for the native NMCoFoundation component's COM interop: INMCFMediaObjectMetaData, the
// metadata of a media object; its general part is a property container.
namespace NMCoFoundationLib
{
    public interface INMCFMediaObjectMetaData
    {
        INMCFPropertyContainer GetGeneralMetaData();
        int GetStreamCount();
        INMCFPropertyContainer GetStreamMetaData(int index);
    }
}
