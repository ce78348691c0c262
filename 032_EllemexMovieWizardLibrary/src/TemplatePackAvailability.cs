/*
 * Lists template pack availability states, with Unknown as the default value.
 */
namespace Ellemex.MovieWizardLibrary
{
    public enum TemplatePackAvailability
    {
        Unknown,
        Restricted,
        Missing,
        Complete
    }
}
