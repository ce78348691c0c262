using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Filters strings by name parts: a string that contains a blacklist entry is rejected; when
    /// the whitelist is not empty, a string must also contain one of its entries to pass.
    /// Matching is ordinal and case-sensitive.
    /// </summary>
    public class BlackWhiteStringFilter : IStringFilter
    {
        private readonly List<string> whitelist = new List<string>();
        private readonly List<string> blacklist = new List<string>();

        public IEnumerable<string> Whitelist
        {
            get { return whitelist.ToArray(); }
        }

        public IEnumerable<string> Blacklist
        {
            get { return blacklist.ToArray(); }
        }

        public void AddToWhitelist(IEnumerable<string> entries)
        {
            whitelist.AddRange(entries);
        }

        public void AddToBlacklist(IEnumerable<string> entries)
        {
            blacklist.AddRange(entries);
        }

        public bool Allow(string s)
        {
            if (blacklist.Any(entry => s.Contains(entry)))
            {
                return false;
            }

            return whitelist.Count == 0 || whitelist.Any(entry => s.Contains(entry));
        }
    }
}
