/*
 * A calendar recovery reader whose page count is fixed at 1 however many months the document
 * holds; photos still come from the calendar base.
 */
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    public class PosterCalendarRecoveryProjectReader : CalendarRecoveryProjectReaderBase, IProjectPageReader, IProjectReader
    {
        public PosterCalendarRecoveryProjectReader(string document, XmlDocument xmlDocument, XmlNamespaceManager xmlNs)
            : base(document, xmlDocument, xmlNs)
        {
        }

        public override int Pages
        {
            get { return 1; }
        }
    }
}
