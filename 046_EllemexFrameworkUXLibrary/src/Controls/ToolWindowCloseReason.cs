/*
 * Enumerates the reasons for which a tool window can close.
 */
namespace Ellemex.Framework.UXLibrary.Controls {

    public enum ToolWindowCloseReason {
        ByPredefinedButtonAccept,
        ByEsc,
        BySystemMenu,
        ByExplicitClose,
    }
}
