using System;
using System.Collections;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using Ellemex.Framework.SmmContracts.Com;

namespace Ellemex.Framework.SmmContracts
{
/// <summary>
/// Represents the mediaServiceManager Global Metadata Handler.
///
/// Reads and maintains metadata. Server and client share a common reference by distributing them with multiple resource assembly from this one.
/// </summary>
    public delegate void GlobalMetadataChangedEventHandler(object sender, IMetadataChangedEventArgs eventArguments);

    #region help enums
    /// <summary>
    /// This parameter specifies when metadata needs to be fetched.
    /// </summary>
    [GuidAttribute("2BC5CA49-21B7-49A1-AA7B-184BA15022F2")]
    [ComVisibleAttribute(true)]
    public enum GmdsUpdate
    {
        /// <summary>
        /// Server will fetch (ie: GM will extract in server process, or whatever "data cache extractor" thinks is appropriate) metadata needed to complete query,
        /// then return data; caller will not be blocked for any extended time (ie: away from server), but will not have a return value until metadata calculation
        /// is finished.
        /// </summary>
        Immediate,
        /// <summary>
        /// Server will return metadata it has and, if the object would need other metadata to complete, it will asynchronously update/extract that
        /// metadata, accumulating it for later use.
        /// </summary>
        Lazy,
        NeverUpdate,
        UpdatingDone
    }

    /// <summary>
    /// Flags for a provider call; None means no extraction took place.
    /// </summary>
    [Flags()]
    public enum GmdpCourse
    {
        None = 0x00,
        Extraction = 0x01
    }

    public interface IGlobalMetadataProvider
    {
      #region query - single object

      /// <summary>
      /// When no mode is given, Immediate is used, which blocks until extraction finishes.
      /// </summary>
      IObjectMetadata GetMetadata(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime, GmdsUpdate mode = GmdsUpdate.Immediate);
      /// <summary>
      /// Marked as not for COM; the two GetManyMetadata overloads differ only in the kind of id
      /// they take.
      /// </summary>
      [SmmNoComMethod]
      IEnumerable<IObjectMetadata> GetManyMetadata(IEnumerable<IMediaPath> mediaPaths, IEnumerable<IPropertyKey> keySet, IEnumerable<DateTime> lastChangeTimes, GmdsUpdate mode);
      IObjectMetadata GetMetadataForOfflineFile(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet);

      [SmmNoComMethod]
      void AdvancedGetMetadata(IMediaPath mediaPath, Object dataReceiver, DateTime lastChangeTime, GmdsUpdate mode = GmdsUpdate.Immediate);
      [SmmNoComMethod]
      IEnumerable<IPropertyKey> GetRequiredMetadata(Type typeOfDataReceiver);
      [SmmNoComMethod]
      void AssignMetadata(IObjectMetadata objectMetadata, object dataReceiver);

      #endregion query

      void ForceGmdsUpdate();

      #region update

      void StoreMetadata(IMediaPath mediaPath, IPropertyContainer propertiesToStore, DateTime lastChangeTime);
      void StoreMetadataForOfflineFile(IMediaPath mediaPath, IPropertyContainer propertiesToStore);
      void Rename(IMediaPath oldPath, IMediaPath newPath);
      void Move(IMediaPath oldPath, IMediaPath newPath);
      void Delete(IMediaPath mediaPath);
      void DeleteRange(IEnumerable<IMediaPath> mediaPaths);

      #endregion update

      #region misc

      /// <summary>
      /// Queries if the product license has changed since the service was started.
      /// If so, the service will shut itself down soon and you may use this callback
      /// to notify your users about it.
      /// Returns true IIF the license didn't check out. :)
      /// </summary>
      /// <returns></returns>
      bool LicenseHasChanged();

      #endregion misc

      #region change notifications

      /// <summary>
      /// Upper end of the change index range that GetChangedMetadata and GetChangedObjectIds read.
      /// </summary>
      long LastChangeMetadataIndex { get; }
      /// <summary>
      /// Reads changes between two indexes, with start and end taken from LastChangeMetadataIndex.
      /// </summary>
      IEnumerable<KeyValuePair<object, IObjectMetadata>> GetChangedMetadata(long start, long end, IEnumerable<IPropertyKey> keySet, IEnumerable<IMetadataParameter> parameters);
      // .Net only of course
      IEnumerable<MediaObjectId> GetChangedObjectIds(long start, long end);
      [SmmNoComMethod]
      event GlobalMetadataChangedEventHandler MetadataChanged;
      #endregion change notifications

      /// <summary>
      /// Path changes use their own counter, LastChangePathMapperIndex, not the metadata index.
      /// </summary>
      IEnumerable<IMovedFileInfo> GetMovedMediaFiles(long start, long end, IEnumerable<IMetadataParameter> parameters);
      long LastChangePathMapperIndex { get; }

      string GetConfiguration(string key);
      void SetConfiguration(string key, string value);
      [SmmNoComMethod]
      IEnumerable<IObjectMetadata> GetManyMetadata(IEnumerable<MediaObjectId> mediaObjectIds, IEnumerable<IPropertyKey> keySet, IEnumerable<DateTime> lastChangeTimes);
  }

    [ComVisible(true)]
    [Guid("42FDD67D-8B16-4041-9B42-F772138EE21C")]
    public interface IMetadataChangedEventArgs
    {
        /// <summary>
        /// The start and end bound the changed index range, which is then fetched with
        /// GetChangedMetadata.
        /// </summary>
        long ChangeMetadataIndexStart { get; }
        long ChangeMetadataIndexEnd { get; }
    }

    /// <summary>
    /// OwnerId is an untyped object that the caller passed in through its metadata parameters.
    /// </summary>
    public interface IMovedFileInfo
    {
        IMediaPath OldPath { get; }
        IMediaPath NewPath { get; }

        object OwnerId { get; }
    }
#endregion
}
