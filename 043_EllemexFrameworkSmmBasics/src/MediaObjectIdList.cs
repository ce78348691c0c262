/*
 * Keeps an ordered list of media object ids with the newest at index 0. Re-added ids can
 * optionally move to the front, and an optional cap drops entries from the tail. Add, Remove,
 * Change and Clear edit the list, while MaxFilesCount and UseMaxCount control trimming.
 * AddToPropertyContainer and ReadFromPropertyContainer save and load the cap, its switch and the
 * ids as strings under three keys built from the constructor's prefix, so two lists sharing a
 * container need different prefixes.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;
using System.Linq;

namespace Ellemex.Framework.SmmBasics
{
    public class MediaObjectIdList
    {
        private List<IMediaObjectId> mediaObjectIds = new List<IMediaObjectId>();
        private int maxFilesCount = 0;
        private bool moveToFrontIfExisting = false;

        private IPropertyKey maxCountKey;
        private IPropertyKey mediaObjectIdsKey;
        private IPropertyKey useMaxKey;

        /// <summary>
        /// Builds the three keys from the prefix: the prefix "RecentFiles" gives
        /// "RecentFiles.MaxCount", "RecentFiles.MediaObjectIds" and "RecentFiles.UseMaxCount". An
        /// empty prefix is rejected just like null.
        /// </summary>
        public MediaObjectIdList(string keyPrefix, bool moveToFrontIfExisting)
        {
            if (String.IsNullOrEmpty(keyPrefix))
            {
                throw new ArgumentNullException("keyPrefix");
            }
            maxCountKey = PropertyKeyFactory.CreateFromCustomKey(keyPrefix + '.' + "MaxCount");
            mediaObjectIdsKey = PropertyKeyFactory.CreateFromCustomKey(keyPrefix + '.' + "MediaObjectIds");
            useMaxKey = PropertyKeyFactory.CreateFromCustomKey(keyPrefix + '.' + "UseMaxCount");
            this.moveToFrontIfExisting = moveToFrontIfExisting;
        }

        /// <summary>
        /// is added to beginning but does not move to front if existing and moveToFrontIfExisting is off
        /// does remove last if more than max files but only if UseMaxCount is on
        /// </summary>
        /// <returns>true if added, false if not</returns>
        public bool Add(IMediaObjectId mediaObjectId)
        {
            if (mediaObjectId == null)
            {
                throw new ArgumentNullException("mediaObjectId");
            }

            bool added = false;
            // A new id is always inserted. An existing one is inserted only when
            // moveToFrontIfExisting is set, and Remove takes it out first so it appears once:
            // adding b to [a,b,c] gives [b,a,c].
            if (!mediaObjectIds.Contains(mediaObjectId) || moveToFrontIfExisting)
            {
                mediaObjectIds.Remove(mediaObjectId);
                mediaObjectIds.Insert(0, mediaObjectId);

                // Only the last entry is dropped: with a cap of 3, adding d to [a,b,c] gives
                // [d,a,b,c] and then [d,a,b].
                if (mediaObjectIds.Count > maxFilesCount && UseMaxCount)
                {
                    mediaObjectIds.RemoveAt(mediaObjectIds.Count - 1);
                }

                added = true;
            }
            return added;
        }

        /// <summary>
        /// Add several media back to front
        /// </summary>
        /// <returns>true if at least one was added</returns>
        public bool Add(IEnumerable<IMediaObjectId> fileIds)
        {
            if (fileIds == null)
            {
                throw new ArgumentNullException("fileIds");
            }
            bool added = false;
            // Each id goes to the front in turn, so the last id of the sequence ends up first:
            // adding x and then y to an empty list gives [y,x].
            foreach (IMediaObjectId fileId in fileIds)
            {
                if (Add(fileId))
                {
                    added = true;
                }
            }
            return added;
        }

        /// <summary>
        /// does not really do anything if media is not there
        /// </summary>
        public void Remove(IMediaObjectId mediaObjectId)
        {
            mediaObjectIds.Remove(mediaObjectId);
        }

        public void Change(IMediaObjectId oldMediaObjectId, IMediaObjectId newMediaObjectId)
        {
            // Matching here and in the loop below compares values, so both checks agree on equality;
            // the loop also takes a null new id.
            int oldIndex = mediaObjectIds.FindIndex(fileid => ((IEquatable<IMediaObjectId>)fileid).Equals(oldMediaObjectId));
            if (oldIndex >= 0 && oldIndex < mediaObjectIds.Count)
            {
                mediaObjectIds[oldIndex] = newMediaObjectId;
            }

            // Repeats until one copy of the new id is left, each time removing the copy nearest
            // the tail, so the copy at the replaced position or earlier survives. Example:
            // changing a to c in [a,b,c] gives [c,b,c], then [c,b].
            while (mediaObjectIds.Count(moid => Object.Equals(moid, newMediaObjectId)) > 1)
            {
                int i = mediaObjectIds.Count - 1;
                for (; i >= 0; i--)
                {
                    if (Object.Equals(mediaObjectIds[i], newMediaObjectId))
                    {
                        break;
                    }
                }
                if (i >= 0)
                {
                    mediaObjectIds.RemoveAt(i);
                }
            }
        }

        public void Clear()
        {
            mediaObjectIds.Clear();
        }

        public int MaxFilesCount
        {
            get
            {
                return maxFilesCount;
            }
            set
            {
                // Negative values become 0. Lowering the cap trims from the tail at once, but only
                // while UseMaxCount is on.
                maxFilesCount = value >= 0 ? value : 0;

                while (mediaObjectIds.Count > maxFilesCount && UseMaxCount)
                {
                    mediaObjectIds.RemoveAt(mediaObjectIds.Count - 1);
                }
            }
        }

        public bool UseMaxCount { get; set; }

        /// <summary>
        /// Hands out the live list, so changes made through it bypass the cap and the move-to-front
        /// rule.
        /// </summary>
        public IList<IMediaObjectId> MediaObjectIds
        {
            get
            {
                return mediaObjectIds;
            }
        }

        public void AddToPropertyContainer(IPropertyContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            container.SetInt32(maxCountKey, MaxFilesCount);
            container.SetBoolean(useMaxKey, UseMaxCount);

            List<String> stringRepresentationIds = new List<string>();
            foreach (IMediaObjectId mediaObjectId in mediaObjectIds)
            {
                // Ids are saved with ToString and rebuilt with new MediaObjectId on reading, so
                // ToString must give the form that constructor accepts.
                stringRepresentationIds.Add(mediaObjectId.ToString());
            }
            container.SetStringList(mediaObjectIdsKey, stringRepresentationIds);
        }

        public void ReadFromPropertyContainer(IPropertyContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // MaxFilesCount is set before UseMaxCount is read, so its trim uses the previous
            // switch. The list is cleared right after, and the loaded ids are not trimmed to the
            // new cap.
            MaxFilesCount = container.GetInt32(maxCountKey);
            UseMaxCount = container.GetBoolean(useMaxKey);
            mediaObjectIds.Clear();

            IEnumerable<String> stringRepresentationIds = container.GetStringList(mediaObjectIdsKey);
            foreach (String stringRepresentationId in stringRepresentationIds)
            {
                mediaObjectIds.Add(new MediaObjectId(stringRepresentationId));
            }
        }
    }
}
