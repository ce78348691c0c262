// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyContainer2, the typed
// get and set calls of a native property container.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyContainer2 : INMCFPropertyContainer
    {
        string GetString(string id);
        void SetString(string id, string value);
        int GetLong(string id);
        void SetLong(string id, int value);
        object GetBytes(string id);
        bool HasProperty(string id);
        INMCFConstStringList GetPropertyList();
        NMCFBasicPropertyValueType GetBasicTypeInfo(string id);
        NMCFPropertyValueType GetExactTypeInfo(string id);
        long GetInt64(string id);
        double GetDouble(string id);
        bool GetBoolean(string id);
        int GetDimension(string id, ref int width);
        _FILETIME GetTimeStamp(string id);
    }
}
