/*
 * Codes that identify catalog record kinds, and flag bits for a single thumbnail entry; because
 * the enum is marked [Flags], the bits combine, so an entry can be Deleted and Poisoned at once.
 */
using System;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal enum CatalogEntry : int
    {
        // in FlagEntry
        Poison = 160,
        DetoxifyAll = 161,
        LastChangeIndex = 162,
        DeleteNoRemoveAtEnd = 169,

        // in GPEntry
        Add = 170,
        Delete = 171,
        IsExisting = 172,
        IsDeleted = 173,
        Revive = 174,
        Rename = 175,
    }

    [Flags]
    internal enum ThumbnailEntryFlags : byte
    {
        None = 0x00,
        Deleted = 0x01,
        Poisoned = 0x02
    }
}
