namespace DesktopClientLib.Services {
    // The Android CREATOR field that the generated Parcelable classes carry; no member is read.

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class ParcelableCreator {
    }
}
