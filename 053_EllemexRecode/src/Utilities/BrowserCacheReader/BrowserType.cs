namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// The browser whose cache an entry was found in.
    /// </summary>
    public enum BrowserType
    {
        Firefox
    }
}
