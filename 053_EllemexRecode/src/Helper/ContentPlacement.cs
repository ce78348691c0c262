/*
 * Three layouts of text and image: text over the image, or the two side by side in either order.
 */
namespace Ellemex.Recode.Helper
{
    public enum ContentPlacement
    {
        TextOverImage = 0,
        ImageLeftTextRight = 1,
        TextLeftImageRight = 2,
    }
}
