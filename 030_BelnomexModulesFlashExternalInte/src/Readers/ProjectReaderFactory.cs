using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    /// <summary>
    /// Parses a project document and picks the reader for its root element.
    /// </summary>
    public static class ProjectReaderFactory
    {
        private const string XmlnsNamespace = "http://www.w3.org/2000/xmlns/";

        /// <summary>
        /// The prefixes the readers use in their queries.
        /// </summary>
        private static readonly string[] Prefixes = { "photobook", "collage", "model", "calendar", "poster", "gifting", "asx3m" };

        /// <summary>
        /// Returns the reader for a photobook:photobook, poster:poster or gifting:gift document,
        /// or for an object recovery document (a poster calendar when it holds months, else a
        /// photobook); null for any other root element. Malformed XML makes LoadXml throw.
        /// </summary>
        public static IProjectReader Create(string document)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(document);

            XmlNamespaceManager xmlNs = new XmlNamespaceManager(xmlDocument.NameTable);

            // Each prefix is bound to the namespace the document declares for it (the first
            // declaration in document order). A prefix the document does not declare is bound to
            // a namespace of its own that no node is in, so queries using it find nothing instead
            // of throwing.
            foreach (XmlElement element in xmlDocument.SelectNodes("//*"))
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if (attribute.NamespaceURI == XmlnsNamespace && attribute.Prefix == "xmlns" && xmlNs.LookupNamespace(attribute.LocalName) == null)
                    {
                        xmlNs.AddNamespace(attribute.LocalName, attribute.Value);
                    }
                }
            }

            foreach (string prefix in Prefixes)
            {
                if (xmlNs.LookupNamespace(prefix) == null)
                {
                    xmlNs.AddNamespace(prefix, "urn:undeclared:" + prefix);
                }
            }

            switch (xmlDocument.DocumentElement.Name)
            {
                case "photobook:photobook":
                    return new PhotobookProjectReader(document, xmlDocument, xmlNs);

                case "poster:poster":
                    return new PosterProjectReader(document, xmlDocument, xmlNs);

                case "gifting:gift":
                    return new GiftingProjectReader(document, xmlDocument, xmlNs);

                case "object":
                    if (xmlDocument.SelectSingleNode("//months") != null)
                    {
                        return new PosterCalendarRecoveryProjectReader(document, xmlDocument, xmlNs);
                    }

                    return new PhotobookRecoveryProjectReader(document, xmlDocument, xmlNs);
            }

            return null;
        }
    }
}
