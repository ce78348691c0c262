namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// One angle of a multi-angle DVD title.
    /// </summary>
    public interface IDvdAngle : IDvdItem
    {
    }
}
