/*
 * Wraps the Ellemex shared settings so callers can list, add and remove watched folders as local
 * path strings, and look up standard file extensions by category. Construction creates a config
 * factory and gets from it an object-id/path mapper and the shared indexed-folder settings, which
 * every later call uses. Paths going in become a media path and then an object id; ids coming out
 * go through the mapper back to a local Uri path. Reads first refresh the settings from the shared
 * store when the settings object supports that.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmAppConfig;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace BackItUp.MediaLib
{
    internal class SmmWrapper
    {
        /// <summary>
        /// Application id that the parameterless constructor passes, together with a default
        /// PolicyParameters.
        /// </summary>
        private const int EllemexApp_Any = 0;

        private ISmmAppConfigFactory smmAppConfigFactory;
        private IMediaPathFactory mediaPathFactory;
        private IObjectIdPathMapper objectIDPathMapper;
        private ISharedIndexedFolderSettings sharedIndexedFolderSettings;
        private ISharedDataStoreObject sharedData;

        public SmmWrapper(int ellemexApplicationId, PolicyParameters parameter)
        {
            Init(ellemexApplicationId, parameter);
        }


        public SmmWrapper()
            :this(EllemexApp_Any, default(PolicyParameters))
        {
            
        }


        /// <summary>
        /// The factory must be initialized before the mapper and the settings are requested from
        /// it. If getting the mapper throws a COMException, the error is only traced and
        /// objectIDPathMapper stays null. A failure while getting the settings propagates out of
        /// the constructor.
        /// </summary>
        private void Init(int ellemexApplicationId, PolicyParameters parameter)
        {
            //
            // Instantiate a ISmmAppConfigFactory object
            //
            smmAppConfigFactory = (ISmmAppConfigFactory)new SmmAppConfigFactory();

            //
            // Initialialize ISmmAppConfigFactory Object with EllemexApplication ID and the default Policy Parameter 
            //
            smmAppConfigFactory.Init(ellemexApplicationId, default(PolicyParameters));

            mediaPathFactory = new MediaPathFactory();

            //
            // Create the ObjectIdPathMapper object
            //
            try
            {
                objectIDPathMapper = smmAppConfigFactory.GetObjectIdPathMapper();
            }
            catch (COMException e)
            {
                System.Diagnostics.Trace.TraceError(e.Message);
            }

            //
            // Get the SharedIndexedFolderSettings object
            //
            sharedIndexedFolderSettings = smmAppConfigFactory.GetSharedIndexedFolderSettings();

            //
            // We have to cast to the SharedDataStoreObject in order to be able to
            // retrieve the settings from the store. Only applies if the
            // SharedIndexedFolderSettings object supports it.
            //
            sharedData = sharedIndexedFolderSettings as ISharedDataStoreObject;
        }

        /// <summary>
        /// The store refresh and the FolderIds read happen at call time, but the LINQ query is
        /// deferred. Ids are converted only when the result is enumerated, and again on each
        /// enumeration. Ids with no Uri (null) or a COMException (empty string) are dropped, and
        /// any other exception surfaces during enumeration.
        /// </summary>
        public IEnumerable<string> GetWatchedFolders()
        {
            //
            // Retrieve data from store
            //
            if (sharedData != null)
            {
                sharedData.Retrieve();
            }

            //
            // We query all paths from the SharedIndexedFolderSettings object...
            //
            var list = sharedIndexedFolderSettings.FolderIds;

            var paths = from item in list
                        select ConvertIdToPath(item) into path
                        where !string.IsNullOrEmpty(path)
                        select path;
            return paths;
        }

        public void AddWatchedFolder(string localPath)
        {
            // Empty strings are also rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(localPath))
                throw new ArgumentNullException();

            var mid = CreateMediaObjectId(localPath);

            sharedIndexedFolderSettings.AddFolder(mid);
        }

        public void RemoveWatchedFolder(string localPath)
        {
            if (string.IsNullOrEmpty(localPath))
                throw new ArgumentNullException();

            var mid = CreateMediaObjectId(localPath);

            sharedIndexedFolderSettings.RemoveFolder(mid);
        }

        /// <summary>
        /// Builds a media path from the full local path and asks the mapper for its object id. Both
        /// add and remove pass the settings this id rather than the path string.
        /// </summary>
        private IMediaObjectId CreateMediaObjectId(string localPath)
        {
            if (string.IsNullOrEmpty(localPath))
                throw new ArgumentNullException();

            //
            // Create a MediaPath object from the directory path
            //
            var mediaPath = mediaPathFactory.CreateFromFullPath(localPath, true);

            //
            // Get the corresponding media object id for the given media path
            //
            var objectId = objectIDPathMapper.GetObjectId(mediaPath);
            return objectId;
        }



        /// <summary>
        /// Only Pictures, Music and Videos have extension lists. Unknown, Documents, Favorites and
        /// Email throw ArgumentOutOfRangeException.
        /// </summary>
        public IEnumerable<string> GetExtensionsOfCategory(CategoryType type)
        {
            switch (type)
            {
                case CategoryType.Pictures:
                    return StandardFileExtensions.GetImageExtensions();
                case CategoryType.Music:
                    return StandardFileExtensions.GetAudioExtensions();
                case CategoryType.Videos:
                    return StandardFileExtensions.GetVideoExtensions();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        private string ConvertIdToPath(IMediaObjectId id)
        {
            if (id == null)
                throw new ArgumentNullException();

            // The mapper is given the concrete MediaObjectId, so the interface is downcast. An id
            // of any other implementation becomes null here.
            MediaObjectId smmContractIdInstance = id as MediaObjectId;

            try
            {
                var mediaPath = objectIDPathMapper.GetPathToObject(smmContractIdInstance);

                Uri uri = mediaPath.FindUri();
                if (null != uri)
                {
                    return uri.LocalPath;
                }
                return null;
            }
            catch (COMException e)
            {
                // A COM failure for one id is traced and mapped to an empty string, so
                // GetWatchedFolders drops that id instead of failing.
                System.Diagnostics.Trace.TraceError(e.Message);
                return string.Empty;
            }
            catch (Exception e)
            {
                // Any other exception is traced and rethrown with its original stack.
                Trace.TraceError(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Refreshes from the store before reading, so the value reflects the shared settings at
        /// call time. Without settings the result is false.
        /// </summary>
        public bool IsW7LibraryIncluded
        {
            get
            {
                if (null != sharedIndexedFolderSettings)
                {
                    //
                    // Retrieve data from store
                    //
                    if (sharedData != null)
                    {
                        sharedData.Retrieve();
                    }

                    return sharedIndexedFolderSettings.IncludeWindowsLibrary;
                }
                else
                {
                    return false;
                }
            }
        }
        
    }
}
