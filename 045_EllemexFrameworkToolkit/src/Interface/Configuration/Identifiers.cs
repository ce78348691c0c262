namespace Ellemex.Framework.Toolkit.Interface.Configuration
{
    /// <summary>
    /// Names a server instance: a prefix unique to the server and the time stamp of its start.
    /// </summary>
    public class Identifiers
    {
        public Identifiers(string uniquePrefix, string timeStamp)
        {
        }
    }
}
