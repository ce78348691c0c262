/*
 * Reads poster project documents: the poster root element supplies product id, plu and quantity,
 * its state child supplies the theme URL, and photos are the distinct collage filenames from the
 * base class.
 */
using System.Linq;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public class PosterProjectReader : ProjectReaderBase, IProjectReader
    {
        public PosterProjectReader(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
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
            // A root other than poster:poster makes this null, so ProductId and ProductPlu then
            // return null.
            return _xmlDocument.SelectSingleNode("poster:poster", _xmlnsManager) as XmlElement;
        }

        protected override XmlElement GetStateElement()
        {
            return _xmlDocument.SelectSingleNode("poster:poster/poster:state", _xmlnsManager) as XmlElement;
        }
    }
}
