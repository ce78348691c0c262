/*
 * Shared reader logic for calendar recovery documents: photos combine the base class's collage
 * elements with every photoContent element, and pages are counted as the child nodes of the first
 * months element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public abstract class CalendarRecoveryProjectReaderBase : RecoveryProjectReaderBase
    {
        public string[] Photos
        {
            get
            {
                return GetProjectPhotos().Concat(GetDayContentPhotos()).Distinct().ToArray();
            }
        }

        protected CalendarRecoveryProjectReaderBase(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
        }

        public virtual int Pages
        {
            get
            {
                XmlNode monthsNode = _xmlDocument.SelectSingleNode("//months", _xmlnsManager);

                if (monthsNode == null)
                {
                    return 0;
                }

                // Counts every child node, not only elements, so any text or comment nodes under
                // months are counted too; with no months element the count is 0.
                return monthsNode.ChildNodes.Count;
            }
        }

        IEnumerable<string> GetDayContentPhotos()
        {
            return GetPhotoFilenamesInNodes(_xmlDocument.SelectNodes("//photoContent", _xmlnsManager));
        }
    }
}
