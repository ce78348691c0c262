/*
 * Shared reader logic for calendar projects: photos come from the collage elements found by the
 * base class plus every calendar photo element, and the page count is the number of calendar month
 * elements anywhere in the document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public abstract class CalendarProjectReaderBase : ProjectReaderBase
    {
        public string[] Photos
        {
            get
            {
                // Joins both sources and removes duplicates, so a filename used both in a collage
                // and in a day cell appears only once.
                return GetProjectPhotos().Concat(GetDayContentPhotos()).Distinct().ToArray();
            }
        }

        protected CalendarProjectReaderBase(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
        }

        public virtual int Pages
        {
            get
            {
                XmlNodeList monthNodeList = _xmlDocument.SelectNodes("//calendar:month", _xmlnsManager);

                if (monthNodeList == null)
                {
                    return 0;
                }

                return monthNodeList.Count;
            }
        }

        IEnumerable<string> GetDayContentPhotos()
        {
            return GetPhotoFilenamesInNodes(_xmlDocument.SelectNodes("//calendar:photo", _xmlnsManager));
        }
    }
}
