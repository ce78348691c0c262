/*
 * Metadata source giving a string value for each Property listed in Properties.
 */
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper.Metadata
{
    public interface IMetadata
    {
        string GetProperty(Property property);

        IEnumerable<Property> Properties { get; }
    }
}
