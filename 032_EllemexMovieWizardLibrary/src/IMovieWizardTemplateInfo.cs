/*
 * Exposes a movie wizard template's details as read-only properties: name, category, intro and
 * outro text with durations, preview files, and identifiers and menu templates for each aspect
 * ratio.
 */
namespace Ellemex.MovieWizardLibrary
{
    public interface IMovieWizardTemplateInfo
    {
        string Name { get; }
        string Label { get; }
        string Category { get; }
        bool HasPanZoom { get; }
        bool HasIntroText { get; }
        bool HasOutroText { get; }
        string IntroText { get; }
        string OutroText { get; }
        ulong IntroDuration { get; }
        ulong OutroDuration { get; }
        int Position { get; }
        string PreviewVideoFile { get; }
        string ThumbnailFile { get; }
        ACME.Interop._ACMEGUIDplusVariant Guid4By3 { get; }
        ACME.Interop._ACMEGUIDplusVariant Guid16By9 { get; }
        /// <summary>
        /// Menu templates cover 4:3 SD, 16:9 SD and 16:9 HD only, with no 4:3 HD entry.
        /// </summary>
        IMenuTemplateInfo MenuTemplateInfo4By3SD { get; }
        IMenuTemplateInfo MenuTemplateInfo16By9SD { get; }
        IMenuTemplateInfo MenuTemplateInfo16By9HD { get; }
    }
}
