/*
 * Lists template quality levels with explicit numeric values from zero to two.
 */
namespace Ellemex.MovieWizardLibrary
{
    public enum TemplateQuality
    {
        SD = 0,
        HD = 1,
        Smart3D = 2
    }
}
