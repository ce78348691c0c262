/*
 * A field-only attribute, allowed once per field, that maps the field to a legacy id string and an
 * extraction level, which is Fast when omitted.
 */
using System;

namespace Ellemex.Framework.SmmContracts
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class MetadataIdMappingAttribute : Attribute
    {
        /// <summary>
        /// Both values are stored as given; a null legacyId is kept.
        /// </summary>
        public MetadataIdMappingAttribute(string legacyId, ExtractionLevel extractionLevel = ExtractionLevel.Fast)
        {
            LegacyId = legacyId;
            ExtractionLevel = extractionLevel;
        }

        public string LegacyId { get; private set; }
        public ExtractionLevel ExtractionLevel { get; private set; }
    }
}
