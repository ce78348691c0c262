// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMProfilePropertyContainer: the properties of a profile, read and written by name.
namespace NMTTranscoderLib
{
    public interface INMProfilePropertyContainer
    {
        int SupportedPropertyCount { get; }
        INMProfilePropertyValues get_CurrentValues(string bstrProperty);
        bool get_IsPropertyReadOnly(string bstrProperty);
        bool get_IsPropertySupported(string bstrProperty);
        object get_PropertyValue(string bstrProperty);
        string get_SupportedPropertyByIndex(int lIndex);
        INMProfilePropertyValues get_SupportedValues(string bstrProperty);
        string get_ValueType(string bstrProperty);
        void set_PropertyValue(string bstrProperty, object pvarValue);
    }
}
