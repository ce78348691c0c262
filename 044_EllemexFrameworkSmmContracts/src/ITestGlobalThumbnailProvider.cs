/*
 * Test-facing thumbnail contract in which every lookup names a source by MediaObjectId or
 * IMediaPath, one or several ThumbnailSize values, the file modification time and a
 * ThumbnailExtraction mode, and returns IMediaPath results. The overloads differ in whether a
 * GmdsUpdate mode is passed and whether a GtnpCourse is passed by ref, which lets the callee
 * replace the caller's value. The multi-size lookups take sizes as IEnumerable for an id and as an
 * array for a path.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts
{
    public interface ITestGlobalThumbnailProvider
    {
        IEnumerable<IMediaPath> GetThumbnailsWithCourseInfo(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode, ref GtnpCourse course);
        IMediaPath GetThumbnailWithCourseInfo(MediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode, ref GtnpCourse course);
        IMediaPath GetThumbnailWithCourseInfo(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime, ThumbnailExtraction thumbnailExtractionMode, ref GtnpCourse course);
        IMediaPath GetThumbnail(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction thumbnailExtractionMode);
        IMediaPath GetThumbnail(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime, ThumbnailExtraction thumbnailExtractionMode);
        IEnumerable<IMediaPath> GetThumbnailsForMediaPath(IMediaPath sourceFile, ThumbnailSize[] sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction thumbnailExtractionMode, ref GtnpCourse course);
        /// <summary>
        /// Pixel counts for the small and large sizes, with values supplied by the implementation.
        /// </summary>
        int ThumbnailSmallPixel { get; }
        int ThumbnailLargePixel { get; }
        /// <summary>
        /// Maps a ThumbnailSize to the IPropertyKey under which that size is addressed.
        /// </summary>
        IPropertyKey GetThumbnailPropertyKey(ThumbnailSize size);
    }
}
