/*
 * Common base for project readers that query an already parsed XmlDocument with a namespace
 * manager supplied by the caller. Subclasses override GetProjectElement and GetStateElement to
 * locate their root and state elements, and the product, plu, quantity and theme properties read
 * attributes from those. Photo filenames are gathered lazily from collage photo and background
 * elements, and every property reruns its XPath query on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public abstract class ProjectReaderBase
    {
        private readonly string _document;

        /// <summary>
        /// The namespace manager must define every prefix used in the queries (collage, model and
        /// the subclass's own), or the XPath calls throw an XPathException.
        /// </summary>
        [System.CLSCompliant(false)]
        protected XmlDocument _xmlDocument;
        [System.CLSCompliant(false)]
        protected XmlNamespaceManager _xmlnsManager;

        public string Document
        {
            get { return _document; }
        }

        public string ProductId
        {
            get
            {
                XmlElement projectNode = GetProjectElement();

                if (projectNode == null)
                {
                    return null;
                }

                // GetAttribute returns an empty string, not null, when the attribute is absent, so
                // null here means only that the project element was not found.
                return projectNode.GetAttribute("productId");
            }
        }

        public string ProductPlu
        {
            get
            {
                XmlElement projectNode = GetProjectElement();

                if (projectNode == null)
                {
                    return null;
                }

                return projectNode.GetAttribute("plu");
            }
        }

        public string ThemeUrl
        {
            get
            {
                XmlElement projectNode = GetStateElement();

                if (projectNode == null)
                {
                    return null;
                }

                return projectNode.GetAttribute("themeUrl");
            }
        }

        public string[] AutofillPhotos
        {
            get
            {
                // Collects the inner text of every model:photo element and removes duplicates; an
                // empty result becomes null, so callers must read null as meaning there are no
                // autofill photos.
                string[] photoFilenames = _xmlDocument.SelectNodes("//model:photo", _xmlnsManager).Cast<XmlNode>().Select(photoNode => photoNode.InnerText).Distinct().ToArray();
                
                return photoFilenames.Length > 0 ? photoFilenames : null;
            }
        }

        [System.CLSCompliant(false)]
        public uint Quantity
        {
            get
            {
                XmlElement projectElement = GetProjectElement();
                String quantityAttribute = projectElement.GetAttribute("quantity");
                // A missing or empty quantity attribute defaults to 1; a value such as "3" gives
                // 3, while a negative or non-numeric value makes Convert throw.
                return Convert.ToUInt32(!string.IsNullOrEmpty(quantityAttribute) ? quantityAttribute : "1", CultureInfo.InvariantCulture);
            }
        }

        protected virtual XmlElement GetProjectElement()
        {
            return null;
        }

        protected virtual XmlElement GetStateElement()
        {
            return null;
        }

        protected ProjectReaderBase(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
        {
            _document = document;
            _xmlDocument = xmlDocument;
            _xmlnsManager = xmlNs;
        }

        protected IEnumerable<string> GetProjectPhotos()
        {
            foreach (string filename in GetPhotoFilenamesInNodes(_xmlDocument.SelectNodes("//collage:photoElement", _xmlnsManager)))
            {
                yield return filename;
            }

            foreach (string filename in GetPhotoFilenamesInNodes(_xmlDocument.SelectNodes("//collage:backgroundElement", _xmlnsManager)))
            {
                yield return filename;
            }
        }

        protected static IEnumerable<string> GetPhotoFilenamesInNodes(XmlNodeList nodeList)
        {
            if (nodeList != null)
            {
                foreach (object item in nodeList)
                {
                    XmlElement node = item as XmlElement;
                    if (node == null)
                    {
                        continue;
                    }

                    string filename = node.GetAttribute("fileName");
                    // Elements without a fileName attribute give an empty string and are skipped,
                    // as are names that begin with the {library} or {resources} prefixes.
                    if (string.IsNullOrEmpty(filename) || filename.StartsWith("{library}") || filename.StartsWith("{resources}"))
                    {
                        continue;
                    }

                    yield return node.GetAttribute("fileName");
                }
            }
        }
    }
}
