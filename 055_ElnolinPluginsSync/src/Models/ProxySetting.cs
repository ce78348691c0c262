/*
 * A plain holder for a proxy address and port, both kept as strings.
 */
namespace Elnolin.Plugins.Sync.Models
{
    public class ProxySetting
    {
        public string Address { get; set; }
        public string Port { get; set; }

    }
}
