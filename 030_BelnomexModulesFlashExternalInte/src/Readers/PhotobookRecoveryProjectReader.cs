/*
 * Reads photobook recovery documents through the shared recovery base, adding the distinct collage
 * filenames and a page count.
 */
using System.Linq;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public class PhotobookRecoveryProjectReader : RecoveryProjectReaderBase, IProjectReader
    {
        public PhotobookRecoveryProjectReader(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
        }

        public int Pages
        {
            get
            {
                // Only item elements under object/project/pageList/pages whose asx3m:type names
                // the photobook page class are counted; items of any other type are ignored.
                XmlNodeList pageList = _xmlDocument.SelectNodes("object/project/pageList/pages/item[@asx3m:type='ca.belnomex.photobook.model.vo.PhotobookPageVO']", _xmlnsManager);

                if (pageList == null)
                {
                    return 0;
                }

                return pageList.Count;
            }
        }

        public string[] Photos
        {
            get
            {
                return GetProjectPhotos().Distinct().ToArray();
            }
        }
    }
}
