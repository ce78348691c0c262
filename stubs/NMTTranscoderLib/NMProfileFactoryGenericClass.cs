// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMProfileFactoryGenericClass: the profile factory of the plain engine: it makes an empty profile of the type
// asked for (see GenericProfile).
using System.Xml.Linq;

namespace NMTTranscoderLib
{
    public class NMProfileFactoryGenericClass : NMProfileFactoryGeneric
    {
        public INMTranscoderProfileGeneric CreateProfileByType(string profileType)
        {
            return new GenericProfile(profileType);
        }

        /// <summary>
        /// The profile of the type the XML's root element names (its Type attribute).
        /// </summary>
        public INMTranscoderProfileGeneric CreateProfileByXml(string xmlData)
        {
            var type = XElement.Parse(xmlData).Attribute("Type");
            if (type == null)
            {
                throw EngineError.InvalidArgument("The profile names no type.");
            }
            return new GenericProfile(type.Value);
        }
    }
}
