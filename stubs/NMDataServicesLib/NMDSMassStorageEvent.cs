// Stand-in for the native NMDataServices component's COM interop: a device event of the namespace
// "usb://", its data as named parameters: its kind (the connector's NMDevS_EVENT_TYPE value) and the
// device's URI, id (serial number), name and volume URI (path).
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSMassStorageEvent : INMCFGenericEvent
    {
        internal const int Attach = 0;
        internal const int Ready = 1;

        private readonly NMCFStringVariantDictionaryClass parameters = new NMCFStringVariantDictionaryClass();

        internal NMDSMassStorageEvent(int eventType, NMDSMassStorageDevice device)
        {
            parameters.SetValue("NMDevS_EventContext_EventType", eventType);
            parameters.SetValue("NMDevS_EventContext_Uri", device.Uri);
            parameters.SetValue("NMDevS_EventContext_SerialNumber", device.Id);
            parameters.SetValue("NMDevS_EventContext_FriendlyName", device.Name);
            parameters.SetValue("NMDevS_EventContext_Path", device.VolumeUri);
        }

        public object GetParameter(string name)
        {
            return parameters.GetValue(name);
        }
    }
}
