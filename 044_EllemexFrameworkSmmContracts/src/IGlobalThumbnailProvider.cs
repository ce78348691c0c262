using System;
using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts
{
  #region interface def
  /// <summary>
  /// The thumbnail provider is responsible to provide getting and updating of
  /// thumbnails.
  /// </summary>	
  public interface IGlobalThumbnailProvider : IThumbnailProviderBase
  {

    /// <summary>
    /// Gets the thumbnail for a given mediaObjectId.
    /// </summary>
    /// 
    /// <example>
    /// WinForms Example:
    /// <code>
    /// private void toolStripButtonGetThumbnail_Click(object sender, EventArgs e)
    /// {
    ///     try
    ///     {
    ///         IGlobalThumbnailProvider tc = GlobalThumbnailProvider.Get();
    ///         Image i = null;            
    ///         //Without Update
    ///         string thumbnailPath = tc.GetThumbnail(mediaObjectId, SmmThumbnailSize.Small, DateTime.Now, false);
    ///     
    ///         //WithUpdate - default parameter
    ///         //string thumbnailPath = tc.GetThumbnail(mediaObjectId, SmmThumbnailSize.Small, DateTime.Now);
    ///     
    ///         i = Image.FromFile(thumbnailPath);
    ///         labelThumbnailSource.Text = "Source: " + tc.GetLastThumbnailSource.DisplayableName;
    ///     }
    ///     catch (Exception ex)
    ///     {
    ///         MessageBox.Show(Logger.FormatException(ex));
    ///     }
    /// }
    /// </code>
    /// </example>
    /// <example>
    /// COM Example:
    /// <para>Visual Basic:</para>
    /// <code>
    /// objThumbnailProvider.GetThumbnail(objectId, SmmThumbnailSize.Small, DateTime.Now, True)
    /// </code>
    ///
    ///</example>
    /// <param name="sourceId">The SourceId.</param>
    /// <param name="size">The size.</param>
    /// <param name="fileModificationTime">The file modification time UTC.</param>
    /// <param name="updateMode">The update mode.</param>
    /// <param name="extractionMode">The extraction mode.</param>
    /// <returns>Returns a valid path of the thumbnail always. Never null.</returns>
    IMediaPath GetThumbnail(MediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, GmdsUpdate updateMode = GmdsUpdate.Immediate, ThumbnailExtraction extractionMode = ThumbnailExtraction.OutOfProcess);

    /// <summary>
    /// The sizes are presumably handled like ThumbnailQuery sizes, distinct and ordered largest
    /// first.
    /// </summary>
    IEnumerable<IMediaPath> GetThumbnails(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode);
    /// <summary>
    /// Course is ref, so the caller gets the GtnpCourse flags that the call built up.
    /// </summary>
    IEnumerable<IMediaPath> GetThumbnailsWithCourseInfo(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode, ref GtnpCourse course);
    /// <summary>
    /// Gives the paths without updating or extracting, so the files named may not exist.
    /// </summary>
    IEnumerable<IMediaPath> GetThumbnailPaths(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes);

    /// <summary>
    /// Gib the information of an object of which the thumbnail was just created,
    /// whether the file has been updated from the outside, that is not by the adapter.
    /// if false, the thumbnail creation was not successful.
    /// </summary>
    /// <param name="sourceId">The source id of the object in question.</param>
    /// <param name="fileModificationTimeUtc">The file modification time UTC.</param>
    /// <returns>Whether the file has been updated from the outside, that is by the outhermost adapter.</returns>
    bool ThumbnailsUpdatedFromOutside(MediaObjectId sourceId, DateTime fileModificationTimeUtc);

    /// <summary>
    /// Deletes the thumbnail for soucre id
    /// </summary>
    /// <param name="sourceId"></param>
    void Delete(IMediaObjectId sourceId);

  };

  #endregion interface def
}
