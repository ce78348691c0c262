/*
 * Two choices for placing a window below or above the current window in Z order.
 */
namespace Ellemex.Recode.Controls
{
    public enum ZOrder
    {
        BelowCurrentWindow = 0,
        AboveCurrentWindow = 1,
    }
}
