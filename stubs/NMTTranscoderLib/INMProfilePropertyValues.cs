// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMProfilePropertyValues: the values a profile property allows: a list or a range.
namespace NMTTranscoderLib
{
    public interface INMProfilePropertyValues
    {
        string RestrictionType { get; }
        INMProfilePropertyValueList ValueList { get; }
        object Min { get; }
        object Max { get; }
        object Alignment { get; }
    }
}
