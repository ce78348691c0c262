/*
 * Lists the two template aspect ratios, 4:3 and 16:9.
 */
namespace Ellemex.MovieWizardLibrary
{
    public enum TemplateAspectRatio
    {
        FourByThree,
        SixteenByNine
    }
}
