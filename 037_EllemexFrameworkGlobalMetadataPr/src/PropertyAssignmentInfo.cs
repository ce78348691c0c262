using System;
using System.Reflection;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Information about a property that has an attribute of any kind sitting on it
    /// </summary>
    internal class PropertyAssignmentInfo : AttributeInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyInfo">Property info</param>
        /// <param name="attribute">Attribute</param>
        public PropertyAssignmentInfo(PropertyInfo propertyInfo, BasicMetadataIdentifierAttribute attribute)
            : base(attribute)
        {
            // The property info is stored as given, with no null check. Like the attribute, it is
            // fixed after construction because the setter is private.
            PropertyInfo = propertyInfo;
        }

        /// <summary>
        /// Property info
        /// </summary>
        public PropertyInfo PropertyInfo { get; private set; }
    }
}
