/*
 * Holds one lazily created, process-wide MEF composition container for the SMM framework and hands
 * out services exported from it. GetInstance builds the single instance, whose constructor
 * resolves the metadata, IPC, thumbnail, path-mapper and shared-folder-settings exports into
 * fields the properties read. GetThumbnailStream uses the path mapper and the thumbnail provider
 * together to fetch a large thumbnail for a media path, and DestroyInstance disposes the
 * container.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmAppConfig;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Recode.Helper
{
   public sealed class SmmHelper : IDisposable
   {
      bool _disposed = false;
      private CompositionContainer _compositionContainer= null;

	   private SmmHelper()
	   {
         var builder = new SmmDependencyBuilder();
         // If the builder returns null, the constructor logs and returns early, so every provider
         // field and PathMapper stay null.
         _compositionContainer = builder.CreateCompositionContainer((int)App.EllemexAppId, PolicyParameters.None);
		   if (_compositionContainer==null){
			   Logger.Error("Not able to Create a SMM CompositionContainer!!!");
			   return;
		   }

		// GetExport returns a Lazy wrapper, so these three services are created only on first
		// Value access; GetExportedValue resolves the last two at once and throws unless the
		// container supplies exactly one export.
		_globalMetadataProvider = _compositionContainer.GetExport<IGlobalMetadataProvider>();
		    simpleIpc = _compositionContainer.GetExport<ISimpleIpc>();
		_globalThumbnailProvider = _compositionContainer.GetExport<IGlobalStreamThumbnailProvider>();
		    PathMapper = _compositionContainer.GetExportedValue<IObjectIdPathMapper>();
		    _sharedIndexedFolderSettings = _compositionContainer.GetExportedValue<ISharedIndexedFolderSettings>();
	   }

	   #region Static methods - Singleton
	   private static object m_lock = new object();
	   /// <summary>
	   /// volatile plus the second null check inside the lock gives double-checked locking:
	   /// concurrent first callers build only one instance, and readers outside the lock see a
	   /// fully assigned reference.
	   /// </summary>
	   private static volatile SmmHelper _instance = null;

	   public static SmmHelper GetInstance()
	   {
		   if (_instance == null)
		   {
			   lock (m_lock)
			   {
				   if (_instance == null)
				   {
					   _instance = new SmmHelper();
				   }
			   }
		   }
		   return _instance;
	   }

      /// <summary>
      /// Takes the same lock as GetInstance, so disposal cannot overlap a first-time construction.
      /// </summary>
      public static void DestroyInstance()
      {
         if (_instance != null)
         {
            lock (m_lock)
            {
               if (_instance != null)
               {
                  _instance.Dispose();
               }
            }
         }
      }

	   #endregion Singleton

	   public CompositionContainer CompositionContainer
	   {
		   get { return _compositionContainer; }
	   }

	   static Lazy<IGlobalMetadataProvider> _globalMetadataProvider;
	   static Lazy<ISimpleIpc> simpleIpc;
	   static Lazy<IGlobalStreamThumbnailProvider> _globalThumbnailProvider;
      private static ISharedIndexedFolderSettings _sharedIndexedFolderSettings;

	   public ISharedIndexedFolderSettings SharedIndexedFolderSettings
	   {
		   get { return _sharedIndexedFolderSettings; }
	   }

		public IGlobalMetadataProvider GlobalMetadataProvider
		{
			get { return _globalMetadataProvider.Value; }
		}

	   public ISimpleIpc SimpleIpc
	   {
		   get { return simpleIpc.Value; }
	   }


	   public Stream GetThumbnailStream(IMediaPath mediaPath)
	   {
		   MediaObjectId objectId = PathMapper.GetObjectId(mediaPath);
		   DateTime lastWriteTimeUtc = mediaPath.TryGetLastWriteTimeUtc();
		   ThumbnailQuery query = new ThumbnailQuery(
			   objectId,
			   lastWriteTimeUtc,
			   ThumbnailSize.Large,
			   GmdsUpdate.Immediate, //required
			   ThumbnailExtraction.None //required
			   );

		   // When the provider returns null, LicenseHasChanged is called on the metadata provider
		   // and the same query is retried once; that second result is returned as is, so callers
		   // can still get null.
		   Stream stream = _globalThumbnailProvider.Value.GetThumbnailStream(query);
		   if (stream == null)
		   {
			   GlobalMetadataProvider.LicenseHasChanged();
			   stream = _globalThumbnailProvider.Value.GetThumbnailStream(query);
		   }
		   return stream;
	   }

	   public IObjectIdPathMapper PathMapper { get; private set; }

	   #region IDisposable implementation

	   public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Runs its body once, guarded by _disposed; the container is disposed only on the managed
      /// path and only while a static instance exists.
      /// </summary>
      private void Dispose(bool releaseManagedResources)
      {
         if (!_disposed)
         {
            if (releaseManagedResources)
            {
				   if (_instance != null)
               {
                  Logger.Debug("==================> SmmDispose()");
			         // Now we can dispose the container
			         _compositionContainer.Dispose();
               }
            }

            _disposed = true;
         }
      }
      #endregion

   }
}
