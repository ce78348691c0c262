/*
 * Works out which media library files belong to a smart album from its stored tag and person
 * rules, and shows their items ordered by creation time. GetRelatedTagInfo turns the album's rule
 * rows into a list of file keys. RefreshItems runs that query inside LibraryAdapter.BeginInvoke
 * and then posts a full collection reset through the view model's own BeginInvoke.
 * OnExternalMediaLibraryUpdated reruns the query and either resets the collection or patches it.
 * relatedFileList holds the last computed keys and is the baseline for that comparison.
 */
namespace MiniHub.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using MiniHub.Helper;
    using Ellemex.Framework.MediaLibrary;
    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.Composition;
    using Elnolin.Sdk.ViewModels;

    using Smm = Ellemex.Framework.MediaLibrary.Smm;

    [ExportViewModel("MainViewMode.PhotoVideoNormalSmartAlbum")]
    public sealed class PhotoVideoNormalSmartAlbumViewModel : PhotoVideoSmartAlbumViewModelBase
    {
        /// <summary>
        /// File keys from the last query. Both refresh paths replace this list, and the update
        /// handler compares new results against it.
        /// </summary>
        private List<Int64> relatedFileList = new List<long>();

        public PhotoVideoNormalSmartAlbumViewModel()
        { }

        #region Methods

        private static TagKind SmartAlbumTagTypeToTagKind(SmartAlbumTagType tagType)
        {
            switch (tagType)
            {
                case SmartAlbumTagType.Tag:
                    return TagKind.Tag;
                case SmartAlbumTagType.IndirectTag:
                    return TagKind.IndirectTags;
                case SmartAlbumTagType.Person:
                    return TagKind.Person;
                default:
                    // Any other tag type gives the value -1 cast to TagKind.
                    return (TagKind)(-1);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        private IEnumerable<long> GetRelatedTagInfo(MediaLibrary mediaLibrary)
        {
            if (mediaLibrary == null)
            {
                throw new ArgumentNullException("mediaLibrary");
            }

            // Only rule rows whose FKSmartAlbum matches this album's key take part.
            var smartAlbumTags = mediaLibrary.Entities.SmartAlbumTag.Where(smartAlbumTag => smartAlbumTag.FKSmartAlbum == MiniHubSmartAlbum.SmartAlbumKey);

            // A positive FKTagorPerson points straight at a tag or person key.
            var directTags = smartAlbumTags.Where(smartAlbumTag => smartAlbumTag.FKTagorPerson > 0);

            // A negative key with a name means the rule stores a name, which is resolved by
            // matching names further down.
            var indirectTags = smartAlbumTags.Where(smartAlbumTag => smartAlbumTag.FKTagorPerson < 0 && !string.IsNullOrEmpty(smartAlbumTag.TagName)).Select(smartAlbumTag => new { smartAlbumTag.TagName, smartAlbumTag.TagType, smartAlbumTag.TagState });

            // Merges the rules into one list of key, type and state. Name-based Tag rules join to
            // every tag with that name, and Person rules join to persons with that name and a
            // positive FKKeyFace. ToList runs the query once, so the four filters below work in
            // memory.
            var tags = directTags.Select(directTag => new { directTag.FKTagorPerson, directTag.TagType, directTag.TagState })
                .Concat(from indirectTag in indirectTags
                        where indirectTag.TagType == (int)SmartAlbumTagType.Tag
                        from tag in mediaLibrary.Entities.Tag
                        where tag.TagName == indirectTag.TagName
                        select new { FKTagorPerson = tag.PKTag, TagType = (int)SmartAlbumTagType.Tag, indirectTag.TagState })
                .Concat(from indirectTag in indirectTags
                        where indirectTag.TagType == (int)SmartAlbumTagType.Person
                        from person in mediaLibrary.Entities.Person
                        where person.PersonName == indirectTag.TagName && person.FKKeyFace > 0
                        select new { FKTagorPerson = person.PKPerson, TagType = (int)SmartAlbumTagType.Person, indirectTag.TagState })
                .ToList();

            var inActiveSmartAlbumTags = tags.Where(tag => tag.TagType == (int)SmartAlbumTagType.Tag && tag.TagState == (int)SmartAlbumTagState.InActive).Select(item => item.FKTagorPerson);

            var activeSmartAlbumTags = tags.Where(tag => tag.TagType == (int)SmartAlbumTagType.Tag && tag.TagState == (int)SmartAlbumTagState.Active).Select(item => item.FKTagorPerson);

            var inActiveSmartAlbumPersons = tags.Where(tag => tag.TagType == (int)SmartAlbumTagType.Person && tag.TagState == (int)SmartAlbumTagState.InActive).Select(item => item.FKTagorPerson);

            var activeSmartAlbumPersons = tags.Where(tag => tag.TagType == (int)SmartAlbumTagType.Person && tag.TagState == (int)SmartAlbumTagState.Active).Select(item => item.FKTagorPerson);

            // Excluded keys are the files for inactive tags plus files with a user-confirmed face
            // of an inactive person.
            var fileKeysForInActiveTags = ImageVideoTagsViewModel.GetFileKeysForTags(mediaLibrary, inActiveSmartAlbumTags).Concat(inActiveSmartAlbumPersons.SelectMany(persion => mediaLibrary.Entities.Face.Select(face => new { persion, face })).Where(a => a.face.FKPerson == a.persion && a.face.StateInternal == (int)Smm.ConfirmStatus.ConfirmedByUser).Select(a => a.face.FKFile));

            var commonFileKeysForTags = ImageVideoTagsViewModel.GetIntersectFileKeysForTags(mediaLibrary, activeSmartAlbumTags);

            var commonfileKeysForPersons = ImageVideoTagsViewModel.GetIntersectFileKeysForPersons(mediaLibrary, activeSmartAlbumPersons);

            // If both sets have keys, their intersection is kept; if only one has keys, that one
            // is used. For example, tags {1,2,3} and persons {2,3,4} give {2,3}, while tags
            // {1,2,3} and no persons give {1,2,3}.
            var addArray = commonFileKeysForTags.Any() ? (!commonfileKeysForPersons.Any()) ? commonFileKeysForTags
                : commonfileKeysForPersons.Intersect(commonFileKeysForTags) : commonfileKeysForPersons;

            // Removes the excluded keys. With {2,3} and excluded {3}, the result is {2}.
            return addArray.Except(fileKeysForInActiveTags).Distinct();
        }

        protected override IQueryable<File> PrefixFilter(IQueryable<File> files)
        {
            return base.PrefixFilter(files);
        }

        protected override void RefreshItems()
        {
            LibraryAdapter.BeginInvoke((MediaLibrary mediaLibrary) =>
            {
                try
                {
                    this.QueryStarted();

                    // Stored so that later library updates can be compared against it.
                    this.relatedFileList = this.GetRelatedTagInfo(mediaLibrary).ToList();

                    var items = this.ItemQuery(relatedFileList, mediaLibrary).OrderBy(item => item.ItemCreationTime);

                    BeginInvoke(() =>
                                    {
                                        ResetCollectionWithItems(items);
                                    });
                }
                finally
                {
                    // Runs even if the query throws, so QueryFinished always pairs with
                    // QueryStarted.
                    this.QueryFinished();
                }
            }
            );
        }

        protected override void OnExternalMediaLibraryUpdated()
        {
            base.OnExternalMediaLibraryUpdated();

            LibraryAdapter.BeginInvoke((MediaLibrary mediaLibrary) =>
            {
                var result = GetRelatedTagInfo(mediaLibrary).ToList();

                // SequenceEqual depends on order, so the same keys in a new order also take this
                // path.
                if (!relatedFileList.SequenceEqual(result))
                {
                    var intersection = relatedFileList.Intersect(result);

                    // Resets fully when more than 200 new keys are not in the old list. Old 1000
                    // and new 1300 sharing 1000 gives 300, so the collection resets. Removals are
                    // not counted: old 1000 and new 100 all shared gives 0.
                    if (Math.Abs((intersection.Count() - result.Count)) > 200)
                    {
                        this.relatedFileList = result;

                        var items = this.ItemQuery(relatedFileList, mediaLibrary).OrderBy(item => item.ItemCreationTime);

                        BeginInvoke(() =>
                        {
                            ResetCollectionWithItems(items);
                        });

                        return;
                    }

                    // Except takes the old list object here, so the field change below does not
                    // affect which keys count as deleted.
                    var deleted = this.relatedFileList.Except(intersection);
                    // Queries items only for keys that are new.
                    var added = this.ItemQuery(result.Except(intersection), mediaLibrary).OrderBy(item => item.ItemCreationTime);
                    this.relatedFileList = result;

                    this.BeginInvoke(() =>
                    {
                        var items = AlbumItems;
                        // Pairs each deleted key with each item and keeps items whose FileKey
                        // matches. ToList finishes this before any removal, so the collection is
                        // not changed while it is being read.
                        var toBeRemoved = deleted.SelectMany(fileKey => items, (fileKey, item) => new { fileKey, item }).Where(a => a.item.FileKey == a.fileKey).Select(a => a.item).ToList();
                        foreach (var item in toBeRemoved)
                        {
                            items.Remove(item);
                        }

                        // Items already in the collection are not added again.
                        var availableAdded = added.Where(item => (!items.Contains(item)));
                        foreach (var item in availableAdded)
                        {
                            items.Add(item);
                        }
                    });
                }
            });
        }
        #endregion
    }
}
