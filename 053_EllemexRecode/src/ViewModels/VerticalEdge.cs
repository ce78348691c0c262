/*
 * None is value 0, the default, followed by Top and Bottom.
 */
namespace Ellemex.Recode.ViewModels
{
    public enum VerticalEdge
    {
        None,
        Top,
        Bottom
    }
}
