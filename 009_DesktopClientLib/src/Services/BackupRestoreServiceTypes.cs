namespace DesktopClientLib.Services {
    // Data classes of BackupRestoreService. Only the members the library reads are declared;
    // XmlSerializer skips the other elements of an answer.

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class BackupFileInfoResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class BackupRestoreAppInfoResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class BackupRestoreFullInfoResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class BackupRestoreStatusResult {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class BackupRestoreStringResult {
    }
}
