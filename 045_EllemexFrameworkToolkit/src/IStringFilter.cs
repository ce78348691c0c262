namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Decides whether a string is let through.
    /// </summary>
    public interface IStringFilter
    {
        bool Allow(string s);
    }
}
