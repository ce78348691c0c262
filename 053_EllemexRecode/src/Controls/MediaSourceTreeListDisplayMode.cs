/*
 * Flag set of entry kinds a tree list shows; Default, 15, combines all four (1 | 2 | 4 | 8).
 */
using System;

namespace Ellemex.Recode.Controls
{
    [Flags]
    public enum MediaSourceTreeListDisplayMode
    {
        Default = 15,
        ShowMenus = 1,
        ShowMovies = 2,
        ShowExtras = 4,
        ShowChildren = 8,
    }
}
