using System;
using System.Reflection;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Information about a method that has an attribute of any kind sitting on it
    /// </summary>
    internal class MethodInvocationInfo : AttributeInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="methodInfo">Method info</param>
        /// <param name="attribute">Attribute</param>
        public MethodInvocationInfo(MethodInfo methodInfo, BasicMetadataIdentifierAttribute attribute)
            : base(attribute)
        {
            // The method info is stored as given, with no null check. It is fixed after
            // construction because its setter is private.
            MethodInfo = methodInfo;
        }

        /// <summary>
        /// Method info
        /// </summary>
        public MethodInfo MethodInfo { get; private set; }
    }
}
