/*
 * None is value 0, the default, followed by Left and Right.
 */
namespace Ellemex.Recode.ViewModels
{
    public enum HorizontalEdge
    {
        None,
        Left,
        Right
    }
}
