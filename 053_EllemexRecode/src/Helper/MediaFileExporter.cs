/*
 * Adds a folder to the shared indexed-folder settings by mapping its path to a media object id,
 * and reports the outcome as a boolean instead of throwing.
 */
using System;
using Ellemex.Framework.UXLibrary;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Recode.Helper
{
    static class MediaFileExporter
    {
        public static bool AddFolderToIndex(string path)
        {
            try
            {
                var indexList = SmmHelper.GetInstance().SharedIndexedFolderSettings;

                IMediaPath mediaPath = new MediaPath(path, true);
                IMediaObjectId mediaId = SmmHelper.GetInstance().PathMapper.GetObjectId(mediaPath);

                indexList.AddFolder(mediaId);
            }
            catch (Exception)
            {
                // Any exception from the lookup, the path mapping or the add is swallowed here and
                // reported as false.
                return false;
            }

            return true;
        }
    }
}
