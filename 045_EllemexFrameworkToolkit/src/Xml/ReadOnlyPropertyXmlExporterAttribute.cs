using System;

namespace Ellemex.Framework.Toolkit.Xml
{
    /// <summary>
    /// Marks a read-only property for the XML exporter of an object's properties: whether it is
    /// exported, and the comments written beside it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ReadOnlyPropertyXmlExporterAttribute : Attribute
    {
        public ReadOnlyPropertyXmlExporterAttribute(bool isExported, string[] comments)
        {
        }
    }
}
