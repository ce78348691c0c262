/*
 * Nine anchor positions on a 3×3 grid, numbered row by row so that value = row × 3 + column.
 */
namespace Ellemex.Recode.Controls
{
    public enum AnchorPoint
    {
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        CenterLeft = 3,
        Center = 4,
        CenterRight = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
    }
}
