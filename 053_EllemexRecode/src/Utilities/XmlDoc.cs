using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// An XML document read from a file or made from an element.
    /// </summary>
    public class XmlDoc
    {
        public XmlDoc(XElement root)
        {
            Xml = root;
            IsLoaded = root != null;
        }

        /// <summary>
        /// Reads the file; IsLoaded tells whether it could be read.
        /// </summary>
        public XmlDoc(string fileName)
        {
            try
            {
                Xml = XElement.Load(fileName);
                IsLoaded = true;
            }
            catch (XmlException)
            {
            }
            catch (IOException)
            {
            }
        }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// The root element.
        /// </summary>
        public XElement Xml { get; private set; }

        /// <summary>
        /// The first element at the path ("A/B") below the root; null when there is none.
        /// </summary>
        public XElement GetElement(string path)
        {
            XElement element = Xml;
            foreach (var name in path.Split('/'))
            {
                if (element == null)
                {
                    return null;
                }
                element = element.Element(name);
            }
            return element;
        }

        public void Save(string fileName)
        {
            Xml.Save(fileName);
        }
    }
}
