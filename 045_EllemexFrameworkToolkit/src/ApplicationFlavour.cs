namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Edition of the running application, as the application policy reports it.
    /// </summary>
    public enum ApplicationFlavour
    {
        Standard,
        Essentials,
        Trial,
        Lite,
        Os,
        Experience,
        Business,
        Express,
        Nsl
    }
}
