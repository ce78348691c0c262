// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderItemConfigurator: an item of the source tree (title, stream, menu …): its children, metadata and options.
using NMCoFoundationLib;
namespace NMTTranscoderLib
{
    public interface INMTranscoderItemConfigurator
    {
        int GetChildItemCount();
        string GetChildItemId(int index);
        INMTranscoderItemConfigurator GetChildItemConfigurator(string itemId);
        INMCFConstStringVariantDictionary GetItemMetaInformation();
        INMTranscoderOptions GetItemOptions();
    }
}
