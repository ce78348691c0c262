// Stand-in for the suite's media library, absent from the first commit: a key/value row of the
// library's configuration table.
namespace Ellemex.Framework.MediaLibrary
{
    public class Configuration
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
