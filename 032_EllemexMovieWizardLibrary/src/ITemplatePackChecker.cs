/*
 * Declares a single check that reports whether the template pack is available.
 */
namespace Ellemex.MovieWizardLibrary
{
    public interface ITemplatePackChecker
    {
        TemplatePackAvailability Detect();
    }
}
