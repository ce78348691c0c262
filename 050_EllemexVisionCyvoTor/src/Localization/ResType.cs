/*
 * Kinds of localized resource that a lookup can return.
 */
namespace Ellemex.Vision.CyvoTor.Localization
{
    public enum ResType
    {
        Text,
        Image,
        Brush,
    }
}
