/*
 * Uses the same row-by-row 3×3 numbering as AnchorPoint, named by compass direction; Center is 4
 * in both.
 */
namespace Ellemex.Recode.Controls
{
    public enum AnchoredPoint
    {
        Northwest = 0,
        North = 1,
        Northeast = 2,
        West = 3,
        Center = 4,
        East = 5,
        Southwest = 6,
        South = 7,
        Southeast = 8,
    }
}
