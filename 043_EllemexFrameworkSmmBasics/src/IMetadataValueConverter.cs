/*
 * Converts metadata values; the keyed variant adds an overload that also receives the property
 * key.
 */
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    public interface IMetadataValueConverter
    {
        object Convert(object value);
    }

    public interface IMetadataValueConverterWithKey : IMetadataValueConverter
    {
        object Convert(object value, IPropertyKey key);
    }
}
