/*
 * Identifies one property by predefined key, name, extraction level and legacy id; keys are
 * compared through IEquatable<IPropertyKey>.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("4E61DA0B-D266-43c0-B97E-31026ED86748")]
    public interface IPropertyKey : IEquatable<IPropertyKey>
    {
        PredefinedPropertyKey Key { get; }
        string PropertyName { get; }
        ExtractionLevel ExtractionLevel { get; }
        string LegacyId { get; }
    }
}
