using Ellemex.Framework.SmmBasics;
namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Information about an attribute that is sitting on a property or a method in a class
    /// </summary>
    internal class AttributeInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="attribute">Attribute</param>
        public AttributeInfo(BasicMetadataIdentifierAttribute attribute)
        {
            // The attribute is stored without a null check, and the setter is private, so it stays
            // the same for the life of the instance.
            Attribute = attribute;

        }
        /// <summary>
        /// Attribute found on a property or a method
        /// </summary>
        public BasicMetadataIdentifierAttribute Attribute { get; private set; }
    }
}
