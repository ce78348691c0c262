/*
 * Holds one configuration entry as a key and a text value.
 */
namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class DBConfiguration
    {
        public DBConfiguration() { }

        public string Key { get; set; }
        public string Value { get; set; }
    }
}
