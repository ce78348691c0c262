/*
 * Flag set of media categories; All, 15, is the OR of Music, Pictures, Videos and Movies.
 */
using System;

namespace MiniHub
{
    [Flags]
    public enum MediaCategories
    {
        None = 0,
        Music = 1,
        Pictures = 2,
        Videos = 4,
        Movies = 8,
        All = 15,
    }
}
