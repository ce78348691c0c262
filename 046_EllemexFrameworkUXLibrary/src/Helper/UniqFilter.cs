using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// Like uniq: rejects a string equal to the one allowed just before it, so an event that
    /// reaches the class handlers of several base types is logged once.
    /// </summary>
    public class UniqFilter : IStringFilter
    {
        private string last;

        public bool Allow(string s)
        {
            if (s == last)
                return false;

            last = s;
            return true;
        }
    }
}
