/*
 * A COM-visible flags enum in which each member except None has its own bit, so results combine
 * with bitwise OR; for example, MediaKindPicture | ExtractionResultOk is 0x0110.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [Guid("8DA9056A-DE3C-4C37-A0D9-0BB287207145")]
    [ComVisible(true)]
    [Flags]
    public enum GtnpCourse
    {
        /// <summary>
        /// Because None is zero, HasFlag(None) is true for every value; test for None with equality
        /// instead.
        /// </summary>
        None = 0x0000,
        ThumbnailFileExists = 0x0001,
        ThumbnailFileIsHereAndCurrent = 0x0002,
        PoisonedInGmds = 0x0004,
        MediaKindUnspecified = 0x0008,
        MediaKindPicture = 0x0010,
        MediaKindMusic = 0x0020,
        MediaKindVideo = 0x0040,
        MediaKindOther = 0x0080,
        ExtractionResultOk = 0x0100,
        ExtractionResultNoAccess = 0x0200,
        ExtractionResultPoisoned = 0x0400,
        Extraction = 0x1000,
        OutOfProcess = 0x2000,
        DiffIsMultipleOfOneHour = 0x4000,
        Failed2GetUriFromSourceId = 0x8000,
        ThumbPoisoned = 0x10000,
        ThumbNotFound = 0x20000,
        OnDemand = 0x40000,
        ExtractionUnavailable = 0x80000
    }
}
