/*
 * Common base for recovery-document readers, whose XML is an object/project tree of items typed
 * through the asx3m:type attribute. Unlike ProjectReaderBase, the project and state elements sit
 * at fixed paths that cannot be overridden, so product id, plu, quantity and theme URL always come
 * from object/project and object/project/state. Photo filenames come lazily from typed photo and
 * background elements, and each property reruns its query on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public abstract class RecoveryProjectReaderBase
    {
        private readonly string _document;

        [System.CLSCompliant(false)]
        protected XmlDocument _xmlDocument;
        /// <summary>
        /// Must map the asx3m prefix, which the typed item queries depend on; GetProjectElement and
        /// GetStateElement do not use it.
        /// </summary>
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

        [System.CLSCompliant(false)]
        public uint Quantity
        {
            get
            {
                XmlElement projectElement = GetProjectElement();
                String quantityAttribute = projectElement.GetAttribute("quantity");
                // Defaults to 1 when the project element has no quantity attribute or an empty
                // one; otherwise the text is parsed as an unsigned 32-bit integer with the
                // invariant culture, so "12" gives 12, while "-1" or "two" throws.
                return Convert.ToUInt32(!string.IsNullOrEmpty(quantityAttribute) ? quantityAttribute : "1", CultureInfo.InvariantCulture);
            }
        }

        public string[] AutofillPhotos
        {
            get
            {
                // Takes every item typed as string anywhere under the state element and returns
                // their distinct texts, or null when there are none, the same convention
                // ProjectReaderBase uses.
                string[] photoFilenames = _xmlDocument.SelectNodes("object/project/state//item[@asx3m:type='string']", _xmlnsManager).Cast<XmlNode>().Select(photoNode => photoNode.InnerText).Distinct().ToArray();

                return photoFilenames.Length > 0 ? photoFilenames : null;
            }
        }

        XmlElement GetProjectElement()
        {
            // Uses the overload without a namespace manager, so the path matches only unprefixed
            // elements that are in no namespace.
            return _xmlDocument.SelectSingleNode("object/project") as XmlElement;
        }

        XmlElement GetStateElement()
        {
            return _xmlDocument.SelectSingleNode("object/project/state") as XmlElement;
        }

        protected RecoveryProjectReaderBase(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
        {
            _document = document;
            _xmlDocument = xmlDocument;
            _xmlnsManager = xmlNs;
        }

        protected IEnumerable<string> GetProjectPhotos()
        {
            // Photo elements are items typed as the collage photo element class, while backgrounds
            // are backgroundElement elements typed as the background class; both go through the
            // same fileName filter.
            foreach (string filename in GetPhotoFilenamesInNodes(_xmlDocument.SelectNodes("//item[@asx3m:type='ca.belnomex.module.model.vo.module.collage.PhotoElementVO']", _xmlnsManager)))
            {
                yield return filename;
            }

            foreach (string filename in GetPhotoFilenamesInNodes(_xmlDocument.SelectNodes("//backgroundElement[@asx3m:type='ca.belnomex.module.model.vo.module.collage.BackgroundElementVO']", _xmlnsManager)))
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
