namespace DesktopClientLib.Services {
    // Data classes of ContactsService. Only the members the library reads are declared;
    // XmlSerializer skips the other elements of an answer.

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSContactGroup {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class GroupInfo {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class ArrayOfSyncControlItem {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class CollectionOfSyncControlItem {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class ArrayOfControlID {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class ArrayOflong {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class ArrayOfString {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class CollectionOfMyIDLong {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class CollectionOfPSContactsAccountInfo {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class CollectionOfPSRawContactMetaData {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class NewMappingId {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class RemoveContentResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class RemoveMappingResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class removeRawContactRetval {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class countOfDeletedRawContacts {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class lastVersionOfContact {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class lastVersionOfContactGroup {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class preparationResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class syncAccountType {
    }
}
