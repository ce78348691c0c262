/*
 * Holds XmlSerializer data classes for FileService answers, all bound to the
 * "urn:android.ellemex.com:xsd" namespace. A File has a name and FileAttributes, and it nests its
 * children as a File array, so a browsed folder reads as a tree. FileAttributes, EnvironmentInfo
 * and FSStats carry the values read from an answer. The classes that declare no members come back
 * as empty objects.
 */
namespace DesktopClientLib.Services {
    // Data classes of FileService. Only the members the library reads are declared;
    // XmlSerializer skips the other elements of an answer.

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class File {
        public string name { get; set; }

        /// <summary>
        /// Stays null when the answer has no attributes element, so check it before reading any of
        /// its values.
        /// </summary>
        public FileAttributes attributes { get; set; }

        /// <remarks>The children, for a folder that was browsed.</remarks>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public File[] files { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class FileAttributes {
        /// <summary>
        /// Declared long rather than int, so sizes above 2,147,483,647 deserialize without
        /// overflow.
        /// </summary>
        public long length { get; set; }

        public long lastModified { get; set; }

        public bool isExists { get; set; }

        /// <summary>
        /// Reads false both for a file and for an answer that leaves out this element;
        /// isDirectorySpecified tells the two apart.
        /// </summary>
        public bool isDirectory { get; set; }

        /// <summary>
        /// XmlSerializer follows the "Specified" naming pattern: it sets this to true when it reads
        /// an isDirectory element. When serializing, it writes isDirectory only if this is true.
        /// XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isDirectorySpecified { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class EnvironmentInfo {
        public string externalStorageDirectory { get; set; }

        public string storageState { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class FSStats {
        /// <summary>
        /// All three counts are in blocks; blockSize gives the size of one block.
        /// </summary>
        public long blockCount { get; set; }

        public long blockSize { get; set; }

        public long freeBlocks { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class FilePathInfo {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class FileUriInfo {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class DirectoryList {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class FileNames {
    }
}
