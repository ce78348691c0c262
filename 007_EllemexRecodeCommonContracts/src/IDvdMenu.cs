namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// A menu of a DVD.
    /// </summary>
    public interface IDvdMenu : IDvdItem
    {
    }
}
