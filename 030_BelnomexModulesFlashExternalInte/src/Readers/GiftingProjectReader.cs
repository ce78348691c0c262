/*
 * Reads gifting project documents: the gift root element supplies product id, plu and quantity to
 * the base class, its state child supplies the theme URL, and photos are the distinct collage
 * filenames.
 */
using System.Linq;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public class GiftingProjectReader : ProjectReaderBase, IProjectReader
    {
        public string[] Photos
        {
            get
            {
                return GetProjectPhotos().Distinct().ToArray();
            }
        }

        public GiftingProjectReader(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
        }

        protected override XmlElement GetProjectElement()
        {
            // The path is relative to the document node, so it matches only when gift is the root
            // element.
            return _xmlDocument.SelectSingleNode("gifting:gift", _xmlnsManager) as XmlElement;
        }

        protected override XmlElement GetStateElement()
        {
            return _xmlDocument.SelectSingleNode("gifting:gift/gifting:state", _xmlnsManager) as XmlElement;
        }
    }
}
