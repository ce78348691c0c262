namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Brand the running application is shown under, as the application policy reports it.
    /// </summary>
    public enum Branding
    {
        Default,
        Ellemex,
        EllemexLinux,
        EllemexMedia,
        EllemexVideoart
    }
}
