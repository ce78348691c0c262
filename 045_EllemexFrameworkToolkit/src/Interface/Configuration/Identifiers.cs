using System;

namespace Ellemex.Framework.Toolkit.Interface.Configuration
{
    /// <summary>
    /// Names a server instance: a prefix unique to the server and the time stamp of its start.
    /// </summary>
    public class Identifiers
    {
        public Identifiers(string uniquePrefix, string timeStamp)
        {
            if (uniquePrefix == null) throw new ArgumentNullException("uniquePrefix");
            if (timeStamp == null) throw new ArgumentNullException("timeStamp");
            UniquePrefix = uniquePrefix;
            TimeStamp = timeStamp;
        }

        public string UniquePrefix { get; private set; }
        public string TimeStamp { get; private set; }
    }
}
