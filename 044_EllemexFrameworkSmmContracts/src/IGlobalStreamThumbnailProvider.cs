using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using Ellemex.Framework.SmmContracts.Com;

namespace Ellemex.Framework.SmmContracts
{
  #region interface def
  /// <summary>
  /// The thumbnail provider is responsible to provide getting and updating of
  /// thumbnails.
  /// </summary>
  [ComVisibleAttribute(false)]
  public interface IGlobalStreamThumbnailProvider : IThumbnailProviderBase
  {
    /// <summary>
    /// Gets the thumbnail stream for a given mediaObjectId.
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
    ///         Stream stream = tc.GetThumbnailStream(mediaObjectId, SmmThumbnailSize.Small, DateTime.Now, false);
    ///     
    ///         //WithUpdate - default parameter
    ///         //Stream stream = tc.GetThumbnail(mediaObjectId, SmmThumbnailSize.Small, DateTime.Now);
    ///     
    ///         i = Image.FromStream(stream);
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
    /// objThumbnailProvider.GetThumbnailStream(objectId, SmmThumbnailSize.Medium, DateTime.Now, True)
    /// </code>
    ///
    ///</example>
    /// <param name="query">The ThumbnailQuery.</param>
    /// <returns>Returns a Stream supplying the thumbnail or an empty stream.. never null value.</returns>
    [SmmNoComMethod]
    Stream GetThumbnailStream(IThumbnailQuery query);

    /// <summary>
    /// Stores (binary) data from stream to the thumbnail cache. Cache data replaced is only what is replaced in serviceside; other sizes not passed in may remain in database.
    /// </summary>
    /// <param name="sourceId"></param>
    /// <param name="size"></param>
    /// <param name="fileModificationTime"></param>
    /// <param name="thumbnail"></param>
    [SmmNoComMethod]
    void PutThumbnail(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, Stream thumbnail);

    /// <summary>
    /// Creates the thumbnails for the sizes in the query; false reports that creation failed.
    /// </summary>
    bool CreateThumbnails(IThumbnailQuery query);
    /// <summary>
    /// Deletes the thumbnail for soucre id
    /// </summary>
    /// <param name="sourceId"></param>
    void Delete(IMediaObjectId sourceId);

    /// <summary>
  /// Renames the baseName of entries with leaveBaseName in oldEntry to baseName of leaveBaseName in newEntry.
  /// </summary>
  /// <param name="oldPath"></param>
  /// <param name="newPath"></param>
    void Rename(IMediaPath oldPath, IMediaPath newPath);

        /// <summary>
        /// Moves all entries of the oldEntry to newEntry. In old and new entry, the complete
        /// path up to the deepest entry are the same in both.
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
    void Move(IMediaPath oldPath, IMediaPath newPath);

    /// <summary>
    /// Same license check as on the metadata store and provider.
    /// </summary>
    bool LicenseHasChanged();
    #region cache coherency

    /// <summary>
    /// Start a later GetChangesBetween call from this value to get only newer changes.
    /// </summary>
    long LastChangeIndex { get; }
    /// <summary>
    /// Untyped form for COM; GetChangesBetween gives the same data as typed ids.
    /// </summary>
    IEnumerable GetChangesBetweenIndexes(long firstIndex, long lastIndex);

    // .Net only
    IEnumerable<IMediaObjectId> GetChangesBetween(long firstIndex, long lastIndex);

    #endregion cache coherency

    /// <summary>
    /// Marked as not for COM; every source id shares the settings of the one query.
    /// </summary>
    [SmmNoComMethod]
    IEnumerable<Stream> GetThumbnailStreams(IEnumerable<MediaObjectId> sourceIds, ThumbnailQuery query);
  };

  #endregion interface def
}
