/*
 * Reads photobook project documents: the photobook root element and its state child feed the base
 * class's product and theme properties, photos are the distinct collage filenames, and the page
 * count is the number of photobook page elements.
 */
using System.Linq;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public class PhotobookProjectReader : ProjectReaderBase, IProjectPageReader, IProjectReader
    {
        public PhotobookProjectReader(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
        }

        public int Pages
        {
            get
            {
                // The descendant search counts page elements at any depth, so nested page elements
                // also add to the total.
                XmlNodeList pages = _xmlDocument.SelectNodes("//photobook:page", _xmlnsManager);

                if (pages == null)
                {
                    return 0;
                }

                return pages.Count;
            }
        }

        public string[] Photos
        {
            get
            {
                return GetProjectPhotos().Distinct().ToArray();
            }
        }

        protected override XmlElement GetProjectElement()
        {
            return _xmlDocument.SelectSingleNode("photobook:photobook", _xmlnsManager) as XmlElement;
        }

        protected override XmlElement GetStateElement()
        {
            return _xmlDocument.SelectSingleNode("photobook:photobook/photobook:state", _xmlnsManager) as XmlElement;
        }
    }
}
