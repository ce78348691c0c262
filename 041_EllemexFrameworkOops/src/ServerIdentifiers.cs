/*
 * Identifiers subclass with no added members; its constructor hands the prefix and time stamp to
 * the base.
 */
using Ellemex.Framework.Toolkit.Interface.Configuration;

namespace Ellemex.Framework.Oops
{
    internal class ServerIdentifiers : Identifiers
    {
        public ServerIdentifiers(string uniquePrefix, string timeStamp): base(uniquePrefix, timeStamp)
        {
            
        }
    }
}
