/*
 * Kinds of drop target, from none to external.
 */
namespace EvdaZa
{
    public enum TargetType
    {
        None,
        Simple,
        Scrollable,
        ShowPosition,
        ShowContent,
        ShowHover,
        Explicit,
        External
    }
}
