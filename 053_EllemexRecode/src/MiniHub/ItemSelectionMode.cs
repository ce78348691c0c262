/*
 * Whether a selection allows multiple items (0) or just a single one (1).
 */
namespace MiniHub
{
    public enum ItemSelectionMode
    {
        Multiple = 0,
        Single = 1,
    }
}
