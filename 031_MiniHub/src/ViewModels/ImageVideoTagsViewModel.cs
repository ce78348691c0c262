/*
 * Lets the user browse local-library pictures and videos by narrowing them down with a growing
 * list of selected tags, which can be normal tags or named persons. Tags are picked by name
 * through TagFromInput or AddTagToSelected and are stored in two places: internalSelectedTags, the
 * ordered list the queries use, and SelectedTags, the bound collection that also holds an input
 * item and a clear-all item. Every change to the selection ends in UpdateData. UpdateData runs
 * ItemsQuery and TagQuery on the library adapter, posts Items and Tags back through the
 * Dispatcher, and then sizes each tag's font by comparing its occurrence against the library-wide
 * list that ReloadAllTags keeps in allTagList. Activation loads both lists and subscribes to
 * external library updates, and deactivation unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using Ellemex.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Controls;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using MiniHub.Helper;
using MiniHub.Resources;
using Strings = Elnolin.Sdk.Resources.Strings;

namespace MiniHub.ViewModels
{
    [ExportViewModel("ImageVideoLibraryViewMode.ImageVideoTags")]
    public partial class ImageVideoTagsViewModel : MainViewModelBase, EvdaZa.IDragDataProvider, IBrowsingViewModel, ISelectedItemsProvider, ISelectionProvider
    {
        /// <summary>
        /// Created once in the constructor with UpdateData as its only argument, so this wrapper
        /// holds a route back into the tag and item re-query.
        /// </summary>
        private CoreSettingsWrapper coreSettings;
        private string tagFromInput;
        protected ImageVideoTagsViewModel()
        {
            coreSettings = new CoreSettingsWrapper(UpdateData);
            Tags = new List<TagItemViewModel>();
            SelectedTags = new ObservableCollection<object>();
            // The input item starts at index 0. AddTagToSelected inserts each tag before it, so
            // SelectedTags keeps the order: selected tags, then the input item, then a clear-all
            // item once at least one tag exists.
            SelectedTags.Add(new InputTagViewModel());
        }
        public override string SearchEmptyText
        {
            get { return Strings.IDS_MEDIAITEM_SEARCHEMPTY; }
        }
        public override string Title
        {
            get { return string.Empty; }
        }
        protected override Ellemex.Framework.MediaLibrary.LibraryAdapter LibraryAdapter
        {
            get { return Ellemex.Framework.MediaLibrary.MediaLibraries.LocalLibrary; ; }
        }
        public override bool IsBrowsingView
        {
            get { return true; }
        }
        /// <summary>
        /// Evaluated lazily on every enumeration from the current ArgumentProcessor flags. It
        /// yields nothing if neither image nor video browsing is supported.
        /// </summary>
        public IEnumerable<MediaKind> MediaKinds
        {
            get
            {
                var categorySelector = ArgumentProcessor.Instance;
                if (categorySelector.IsImageBrowsingSupported)
                {
                    yield return MediaKind.Picture;
                }
                if (categorySelector.IsVideoBrowsingSupported)
                {
                    yield return MediaKind.Video;
                }
            }
        }
        protected override string ContentType
        {
            get { return "ContentType.ImageVideo"; }
        }
        public IEnumerable<LibraryItemViewModel> Items { get; private set; }
        /// <summary>
        /// Holds only the tags offered for the current result set. Its FontSize and FontWeight
        /// values come from RecalculateTagMediaItems, measured against allTagList.
        /// </summary>
        public IList<TagItemViewModel> Tags { get; private set; }
        /// <summary>
        /// Bound collection mixing TagItemViewModel entries with non-tag helper items. Code that
        /// needs just the tags filters it with OfType&lt;TagItemViewModel&gt;().
        /// </summary>
        public ObservableCollection<object> SelectedTags { get; private set; }
        /// <summary>
        /// A null assignment is ignored entirely. Any other value is stored, run through
        /// OnTagFromInputChanged, and only then reported as changed. An empty string is stored but
        /// adds no tag.
        /// </summary>
        public string TagFromInput
        {
            get { return tagFromInput; }
            set
            {
                if (value != null)
                {
                    tagFromInput  = value;
                    OnTagFromInputChanged(value);
                    ReportPropertyChanged("TagFromInput");
                }
            }
        }
        /// <summary>
        /// Lists the tags not marked IsExcluded. When there are none, ConcatTagsString returns null
        /// and the result is just the label followed by ": ".
        /// </summary>
        public string IncludeTagsString
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", MiniHub.Resources.Strings.IDS_TAGS_ALL_CONTAINT_ITEMS, ConcatTagsString(internalSelectedTags.Where(item => !item.IsExcluded)));
            }
        }
        /// <summary>
        /// Unlike IncludeTagsString, this returns null rather than a bare label when no tag is
        /// excluded.
        /// </summary>
        public string ExcludeTagsString
        {
            get
            {
                var tags = ConcatTagsString(internalSelectedTags.Where(item => item.IsExcluded));
                if (!string.IsNullOrEmpty(tags))
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", MiniHub.Resources.Strings.IDS_TAGS_NOT_CONTAINT_ITEMS, tags);
                }
                return null;
            }
        }
        /// <summary>
        /// Builds a new list of name and icon entries from Tags each time it is read, declared as
        /// depending on Tags.
        /// </summary>
        [PropertyDependency("Tags")]
        public IEnumerable<MatchedItemMetadata> MatchedItems
        {
            get
            {
                return Tags.Select(tag => new MatchedItemMetadata()
                {
                    Name = tag.Name,
                    HasIcon = true,
                    Icon = tag.Icon
                }).ToList();
            }
        }
        /// <summary>
        /// Library-wide tags and persons with their occurrence counts, filled by ReloadAllTags. It
        /// is used only as the reference population for the font-size thresholds.
        /// </summary>
        private IList<TagItemViewModel> allTagList = new List<TagItemViewModel>();
        /// <summary>
        /// The ordered selection that TagQuery, ItemsQuery and the include/exclude strings read. It
        /// is replaced with a new list on each change rather than mutated in place.
        /// </summary>
        private IList<TagItemViewModel> internalSelectedTags = new List<TagItemViewModel>();
        /// <summary>
        /// Joins tag names for display. With tags A, B, C the result is "A; B &lt;and&gt; C".
        /// Middle tags whose name equals the first or last name are skipped, so A, A, B gives "A
        /// &lt;and&gt; B". A single tag gives its name alone, and no tags gives null.
        /// </summary>
        private static String ConcatTagsString(IEnumerable<TagItemViewModel> tags)
        {
            var tagsEnum = tags;
            // Skip(1).Any() tests for at least two tags without counting the whole sequence.
            if (tagsEnum.Skip(1).Any())
            {
                var firstName = tagsEnum.First().Name;
                var lastName = tagsEnum.Last().Name;
                foreach (var item in tagsEnum.Where(item => string.Compare(item.Name, firstName, StringComparison.CurrentCulture) != 0 && string.Compare(item.Name, lastName, StringComparison.CurrentCulture) != 0))
                {
                    firstName += "; ";
                    firstName += item.Name;
                }
                return string.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", firstName, MiniHub.Resources.Strings.IDS_TAGS_AND, lastName);
            }
            else if (tagsEnum.Any())
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}", tagsEnum.First().Name);
            }
            return null;
        }
        /// <summary>
        /// Each read returns a new command that can always execute.
        /// </summary>
        public System.Windows.Input.ICommand RemoveAllSelectedTagsCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = a => true,
                    ExecuteCallback = a =>
                    {
                        // Copied to a list first, because removing from SelectedTags while
                        // enumerating it would invalidate the enumeration.
                        var tagsWithoutInput = SelectedTags.OfType<TagItemViewModel>().ToList();
                        foreach (var tag in tagsWithoutInput)
                        {
                            SelectedTags.Remove(tag);
                        }
                        // Once all tags are gone, index 0 holds the input item and index 1 the
                        // clear-all item, so removing index 1 leaves only the input item.
                        if (SelectedTags.Count > 1)
                        {
                            SelectedTags.RemoveAt(1);
                        }
                        internalSelectedTags = new List<TagItemViewModel>();
                        ReportPropertyChanged("IncludeTagsString");
                        ReportPropertyChanged("ExcludeTagsString");
                        UpdateData();
                    }
                };
            }
        }
        /// <summary>
        /// Refreshes Items and Tags for the current selection. The queries run inside
        /// LibraryAdapter.BeginInvoke, and the results are applied on the Dispatcher, where font
        /// sizes are recalculated before Items and Tags are reported.
        /// </summary>
        private void UpdateData()
        {
            // A selected entry with Kind equal to MediaKind.Unspecified is typed text that matched
            // no known tag. Such a selection can match nothing, so both lists are emptied without
            // querying the library.
            if (internalSelectedTags.Any(item => item.Kind == (int)MediaKind.Unspecified))
            {
                Items = new List<LibraryItemViewModel>();
                Tags = new List<TagItemViewModel>();
                RecalculateTagMediaItems();
                ReportPropertyChanged("Items");
                ReportPropertyChanged("Tags");
                return;
            }
            var model = this;
            LibraryAdapter.BeginInvoke(medialibrary =>
            {
                try
                {
                    // QueryStarted is paired with QueryFinished in the finally block, so a failing
                    // query still signals completion. QueryFinished runs once the UI update has
                    // been queued, not after it has run.
                    this.QueryStarted();
                    var items = ItemsQuery(medialibrary).OrderBy(item => item.ItemCreationTime).ToList();
                    var allTags = new List<TagItemViewModel>();
                    // When no item matches there are no tags to offer, and TagQuery is skipped.
                    if (items.Any())
                    {
                        allTags = TagQuery(medialibrary, items).ToList();
                        // Each tag gets this view model as Parent, so it can reach the selection
                        // methods below.
                        allTags.ForEach(tag => tag.Parent = model);
                    }
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Items = items;
                        Tags = allTags;
                        RecalculateTagMediaItems();
                        ReportPropertyChanged("Items");
                        ReportPropertyChanged("Tags");
                    }));
                }
                finally
                {
                    this.QueryFinished();
                }
            });


        }
        /// <summary>
        /// Rebuilds allTagList on the library adapter and assigns it through BeginInvoke.
        /// RecalculateTagMediaItems uses whatever list is present when it runs.
        /// </summary>
        private void ReloadAllTags()
        {
            LibraryAdapter.BeginInvoke(medialibrary =>
            {
                var entities = medialibrary.Entities;
                // Cross-joins Tag with FileTag2, keeping the normal-tag rows whose PrimaryKey is
                // the tag's key. Occurrence is taken from that row's KeyNumber.
                var normalTagQuery = entities.Tag.SelectMany(tag => entities.FileTag2, (tag, file_tag) => new { tag, file_tag })
                  .Where(h => h.file_tag.KeyType == (int)Ellemex.MediaLibrary.TagKeyType.NormalTag && h.tag.PKTag == h.file_tag.PrimaryKey)
                  .Select(h => new TagItemViewModel()
                  {
                      Key = h.tag.PKTag,
                      Name = h.tag.TagName,
                      Occurrence = (long)h.file_tag.KeyNumber,
                      Kind = (int)Ellemex.MediaLibrary.TagKeyType.NormalTag,
                      SubKind = h.tag.TagType
                  });
                var persons = entities.Person.Where(person => !string.IsNullOrEmpty(person.PersonName));
                // A person's occurrence is the number of distinct files holding one of their faces
                // in the isUsedForRepresentativeImage state. Persons with an empty name are left
                // out.
                var personTagQuery = persons.Select(person => new TagItemViewModel()
                {
                    Key = person.PKPerson,
                    Name = person.PersonName,
                    Occurrence = entities.Face.Where(f => f.FKPerson == person.PKPerson && f.StateInternal == (int)DetectedFaceLibraryState.isUsedForRepresentativeImage)
                        .Select(f => f.FKFile).Distinct().Count(),
                    Kind = (int)TagKind.Person,
                    SubKind = (int)SubKind.Unknown
                });
                var allTags = normalTagQuery.Union(personTagQuery.Distinct()).ToList();
                BeginInvoke(() => { allTagList = allTags; });
            });
        }
        /// <summary>
        /// Sorts the tags into five font styles by occurrence, using thresholds taken from the
        /// distinct occurrence values in allTagList. Nothing changes while allTagList is empty.
        /// </summary>
        private void RecalculateTagMediaItems()
        {
            if (!allTagList.Any())
            {
                return;
            }

            var allTagListOccurrences = allTagList.Select(item => item.Occurrence).Distinct().OrderBy(item => item).ToList();

            // With fewer than five distinct counts there is too little spread to grade, so every
            // tag gets size 14 at normal weight.
            if (allTagListOccurrences.Count < 5)
            {
                foreach (var tag in Tags)
                {
                    tag.FontSize = 14;
                    tag.FontWeight = "Normal";
                }
                return;
            }

            // medianA is the smallest count. medianC is the element at Count/2 of the sorted
            // distinct values, which is the upper middle for an even count.
            long medianA = allTagListOccurrences[0];
            long medianC = allTagListOccurrences[allTagListOccurrences.Count / 2];

            long medianB = 0;

            // medianB is the lower median of the distinct counts strictly between A and C. If
            // there are none, it stays 0, and no positive count then falls into the size-12 band.
            var tagListPartB = allTagList.Where(item => item.Occurrence < medianC && item.Occurrence > medianA).Select(item => item.Occurrence).Distinct().OrderBy(item => item).ToList();
            if (tagListPartB.Any())
            {
                medianB = tagListPartB[(tagListPartB.Count - 1) / 2];
            }

            long medianD = 0;
            // medianD is the lower median of the counts above C. medianG, below, is taken at index
            // Count/2 of the counts above D. An empty set leaves G at 0, so every tag past D gets
            // size 16.
            var tagListPartD = allTagList.Where(item => item.Occurrence > medianC).Select(item => item.Occurrence).Distinct().OrderBy(item => item).ToList();
            if (tagListPartD.Any())
            {
                medianD = tagListPartD[(tagListPartD.Count - 1) / 2];
            }

            long medianG = 0;
            var tagListPartG = allTagList.Where(item => item.Occurrence > medianD).Select(item => item.Occurrence).Distinct().OrderBy(item => item).ToList();
            if (tagListPartG.Any())
            {
                medianG = tagListPartG[tagListPartG.Count / 2];
            }

            // Worked example with distinct counts 1 to 10: A=1, C=6, B=3 (from 2..5), D=8 (from
            // 7..10), G=10 (from 9, 10). Count 1 gets size 10. Counts 2 and 3 get 12. Counts 4 to
            // 7 get 14 normal. Counts 8 and 9 get 14 bold. Count 10 gets 16 bold.
            foreach (var tag in Tags)
            {
                if (tag.Occurrence == medianA)
                {
                    tag.FontSize = 10;
                    tag.FontWeight = "Normal";
                }
                else if (tag.Occurrence <= medianB)
                {
                    tag.FontSize = 12;
                    tag.FontWeight = "Normal";
                }
                else if (tag.Occurrence < medianD)
                {
                    tag.FontSize = 14;
                    tag.FontWeight = "Normal";
                }
                else if (tag.Occurrence < medianG)
                {
                    tag.FontSize = 14;
                    tag.FontWeight = "Bold";
                }
                else
                {
                    tag.FontSize = 16;
                    tag.FontWeight = "Bold";
                }
            }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        private IEnumerable<TagItemViewModel> TagQuery(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary, IEnumerable<LibraryItemViewModel> items)
        {
            var entities = mediaLibrary.Entities;
            IEnumerable<TagItemViewModel> allTags;
            if (internalSelectedTags.Count == 0)
            {
                var files = items.Select(item => item.FileKey);
                var tagKeys = Ellemex.Framework.MediaLibrary.FileTag2.GetAllTagKeysOfFiles(mediaLibrary, files);
                var normalTagQuery = new List<TagItemViewModel>();
                // GetAllTagKeysOfFiles may return null. In that case the normal-tag list stays
                // empty and only persons are returned.
                if (tagKeys != null)
                {
                    normalTagQuery = entities.Tag.SelectMany(tag => entities.FileTag2, (tag, file_tag) => new { tag, file_tag })
                       .Where(h => h.file_tag.KeyType == (int)Ellemex.MediaLibrary.TagKeyType.NormalTag && h.tag.PKTag == h.file_tag.PrimaryKey && tagKeys.Contains((int)h.tag.PKTag))
                       .Select(h => new TagItemViewModel()
                       {
                           Key = h.tag.PKTag,
                           Name = h.tag.TagName,
                           Occurrence = (long)h.file_tag.KeyNumber,
                           Kind = (int)Ellemex.MediaLibrary.TagKeyType.NormalTag,
                           SubKind = h.tag.TagType
                       }).ToList();
                }
                var persons = entities.Person;
                var faces = entities.Face;
                // The person-to-face join yields one row per face, which is why Distinct is
                // applied before the union.
                var personTagQuery = persons.Join(faces, person => person.PKPerson, face => face.FKPerson, (person, face) => new { person, face })
                    .Where(h => !string.IsNullOrEmpty(h.person.PersonName))
                    .Select(h => new TagItemViewModel()
                    {
                        Key = h.person.PKPerson,
                        Name = h.person.PersonName,
                        Occurrence = entities.Face.Where(f => f.FKPerson == h.person.PKPerson && f.StateInternal == (int)DetectedFaceLibraryState.isUsedForRepresentativeImage)
                            .Select(f => f.FKFile).Distinct().Count(),
                        Kind = (int)TagKind.Person,
                        SubKind = (int)SubKind.Unknown
                    });
                allTags = normalTagQuery.Union(personTagQuery.Distinct()).ToList();
            }
            else
            {
                var files = items.Select(item => item.FileKey);
                // Keys of normal tags already selected are collected here, so the query below does
                // not offer them again.
                var normalSelectedTags = internalSelectedTags.Where(item => item.Kind == (int)Ellemex.MediaLibrary.TagKeyType.NormalTag).Select(item => item.Key).ToList();
                var tags = new List<long>();
                var allTagKeysOfFiles = Ellemex.Framework.MediaLibrary.FileTag2.GetAllTagKeysOfFiles(mediaLibrary, files);
                if (allTagKeysOfFiles != null)
                {
                    foreach (var tag in allTagKeysOfFiles)
                    {
                        tags.Add((long)tag);
                    }
                }
                var normalTagQuery = entities.Tag.SelectMany(tag => entities.FileTag2, (tag, file_tag) => new { tag, file_tag })
                  .Where(h => h.file_tag.KeyType == (int)Ellemex.MediaLibrary.TagKeyType.NormalTag && h.tag.PKTag == h.file_tag.PrimaryKey && tags.Contains(h.tag.PKTag) && !normalSelectedTags.Contains(h.tag.PKTag))
                  .Select(h => new TagItemViewModel()
                  {
                      Key = h.tag.PKTag,
                      Name = h.tag.TagName,
                      Occurrence = (long)h.file_tag.KeyNumber,
                      Kind = (int)Ellemex.MediaLibrary.TagKeyType.NormalTag,
                      SubKind = h.tag.TagType
                  });
                var selectedPerson = internalSelectedTags.Where(item => item.Kind == (int)TagKind.Person).Select(item => item.Key).ToList();
                var persons = entities.Person;
                var faces = entities.Face;
                // Only faces in the isUsedForRepresentativeImage state that lie in the current
                // files count. Occurrence is still the person's count over the whole library, not
                // over the current items.
                var personTagQuery = persons.Join(faces, person => person.PKPerson, face => face.FKPerson, (person, face) => new { person, face })
                    .Where(h => h.face.StateInternal == (int)DetectedFaceLibraryState.isUsedForRepresentativeImage)
                    .Where(h => files.Contains(h.face.FKFile))
                    .Where(h => !selectedPerson.Contains(h.face.FKPerson))
                    .Select(h => new TagItemViewModel()
                    {
                        Key = h.person.PKPerson,
                        Name = h.person.PersonName,
                        Occurrence = entities.Face.Where(f => f.FKPerson == h.person.PKPerson && f.StateInternal == (int)DetectedFaceLibraryState.isUsedForRepresentativeImage)
                            .Select(f => f.FKFile).Distinct().Count(),
                        Kind = (int)TagKind.Person,
                        SubKind = (int)SubKind.Unknown
                    });
                allTags = normalTagQuery.Union(personTagQuery).Distinct().ToList();
            }
            return allTags;
        }
        /// <summary>
        /// True when both lists have the same length and every element of l1 is found in l2.
        /// Intersect yields distinct values, so [1,2] against [2,1] gives true.
        /// </summary>
        private static bool AreListsEqualByValues<T>(List<T> l1, List<T> l2)
        {
            if (l1.Count != l2.Count)
            {
                return false;
            }
            return l1.Intersect(l2).Count() == l1.Count;
        }
        /// <summary>
        /// Sorts both arguments in place, so callers see their lists reordered. The default
        /// comparer must support T, otherwise Sort throws.
        /// </summary>
        private static bool AreListsEqualByValues2<T>(List<T> list1, List<T> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }
            list1.Sort();
            list2.Sort();
            return list1.SequenceEqual(list2);
        }
        /// <summary>
        /// Loads the query into memory, then groups the rows by FileKey. Each group becomes a
        /// TagFile built from its first row, with every TagKey of that file added to Tags. The
        /// grouping runs when the result is enumerated.
        /// </summary>
        private static IEnumerable<TagFile> GroupTags(IQueryable<TagFile> source)
        {
            return source.AsEnumerable().GroupBy(
                item => item.FileKey,
                (key, data) =>
                {
                    var tagsKey = new List<long>();
                    foreach (var file in data)
                    {
                        tagsKey.Add(file.TagKey);
                    }
                    var tagFile = new TagFile(data.FirstOrDefault());
                    tagFile.Tags.AddRange(tagsKey);
                    return tagFile;
                }
            );
        }
        /// <summary>
        /// Same in-memory grouping as GroupTags, gathering the PersonKey values of each file into
        /// Persons.
        /// </summary>
        private static IEnumerable<PersonFile> GroupPersons(IQueryable<PersonFile> source)
        {
            return source.AsEnumerable().GroupBy(
                item => item.FileKey,
                (key, data) =>
                {
                    var personKey = new List<long>();
                    foreach (var person in data)
                    {
                        personKey.Add(person.PersonKey);
                    }
                    var personFile = new PersonFile(data.FirstOrDefault());
                    personFile.Persons.AddRange(personKey);
                    return personFile;
                }
            );
        }
        /// <summary>
        /// Returns the union of file keys across all tags, in the order first seen. A tag whose
        /// lookup returns null is skipped. Duplicates are filtered with a linear Contains on each
        /// add.
        /// </summary>
        public static IEnumerable<long> GetFileKeysForTags(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary, IEnumerable<long> tags)
        {
            if (mediaLibrary == null) throw new ArgumentNullException("mediaLibrary");
            if (tags == null) throw new ArgumentNullException("tags");
            IList<long> fileFromTags = new List<long>();
            foreach (var tag in tags)
            {
                var allFileKeysOfTag = Ellemex.Framework.MediaLibrary.FileTag2.GetAllFileKeysOfTag(mediaLibrary.Entities, tag);
                if (allFileKeysOfTag != null)
                {
                    foreach (var file in allFileKeysOfTag)
                    {
                        if (!fileFromTags.Contains(file))
                        {
                            fileFromTags.Add(file);
                        }
                    }
                }
            }
            return fileFromTags;
        }
        /// <summary>
        /// Returns the file keys that carry every given tag. For example, {1,2,3} and {2,3,4} give
        /// {2,3}. A following tag with {5} empties the set and stops the loop, giving an empty
        /// result.
        /// </summary>
        public static IEnumerable<long> GetIntersectFileKeysForTags(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary, IEnumerable<long> tags)
        {
            if (mediaLibrary == null) throw new ArgumentNullException("mediaLibrary");
            if (tags == null) throw new ArgumentNullException("tags");

            List<int> combinedFileTags = null;
            var tagsToDelete = new List<int>();
            foreach (var tag in tags)
            {
                var allFileKeysOfTag = Ellemex.Framework.MediaLibrary.FileTag2.GetAllFileKeysOfTag(mediaLibrary.Entities, tag);
                // A null lookup for any tag makes the whole result empty.
                if (allFileKeysOfTag == null)
                {
                    combinedFileTags = null;
                    break;
                }
                if (combinedFileTags == null)
                {
                    // The first tag seeds the running set. Each later tag removes every key it
                    // does not contain.
                    combinedFileTags = new List<int>(allFileKeysOfTag);
                }
                else
                {
                    // Keys to drop are collected first and removed afterwards, because removing
                    // from combinedFileTags inside this foreach would break the enumeration.
                    foreach (var fileTag in combinedFileTags)
                    {
                        if (!allFileKeysOfTag.Contains(fileTag))
                        {
                            tagsToDelete.Add(fileTag);
                        }
                    }
                    if (tagsToDelete.Any())
                    {
                        foreach (var fileTag in tagsToDelete)
                        {
                            combinedFileTags.Remove(fileTag);
                        }
                        if (!combinedFileTags.Any())
                        {
                            break;
                        }
                        tagsToDelete.Clear();
                    }
                }
            }
            // No tags, a null lookup, or an empty intersection all end here with an empty list.
            if (combinedFileTags != null && combinedFileTags.Any())
            {
                return combinedFileTags.Select(file => (long)file);
            }
            return new List<long>();
        }
        protected override void OnLoaded()
        {
            base.OnLoaded();
        }
        /// <summary>
        /// Reloads both the library-wide tags and the current view. Both are asynchronous, and
        /// either may finish first.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            ReloadAllTags();
            UpdateData();
            Ellemex.MediaLibrary.SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate += ExternalMediaLibraryUpdateReceived;
        }
        /// <summary>
        /// Unsubscribes before base deactivation to match the subscription made in OnActivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            Ellemex.MediaLibrary.SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate -= ExternalMediaLibraryUpdateReceived;
            base.OnDeactivated();
        }
        /// <summary>
        /// The notification is marshalled through BeginInvoke before both lists are refreshed.
        /// </summary>
        private void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
            BeginInvoke(() =>
            {
                ReloadAllTags();
                UpdateData();
            });
        }
        private void OnTagFromInputChanged(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return;
            }

            // The match is exact and case-sensitive. When several tags share the name, the one
            // with the lowest Kind, then the lowest SubKind, wins.
            var tag = Tags.Where(item => item.Name == tagName).OrderBy(item => item.Kind).ThenBy(item=>item.SubKind).FirstOrDefault();
            if (tag != null)
            {
                AddTagToSelected(tag);
            }
            else if (!internalSelectedTags.Any(item => item.Name == tagName))
            {
                AddTagToSelected(new TagItemViewModel() { Parent = this, Name = tagName, Kind = (int)MediaKind.Unspecified });
            }
            TagFromInput = null;
        }
        /// <summary>
        /// Appends a tag to the selection and re-queries.
        /// </summary>
        public void AddTagToSelected(TagItemViewModel model)
        {
            var selectedItems = internalSelectedTags.ToList();
            // Inserting at the current tag count places the new tag just before the input item.
            // For example, with two tags selected it goes to index 2.
            SelectedTags.Insert(selectedItems.Count, model);
            if (selectedItems.Count == 0)
            {
                // The first selected tag brings in the clear-all item at the end of SelectedTags.
                SelectedTags.Add(new ClearAllSelectedTagsItemViewModel());
            }
            selectedItems.Add(model);
            internalSelectedTags = selectedItems.ToList();
            ReportPropertyChanged("IncludeTagsString");
            ReportPropertyChanged("ExcludeTagsString");
            UpdateData();
        }
        /// <summary>
        /// Removes one tag and rebuilds internalSelectedTags from whatever tags remain in
        /// SelectedTags.
        /// </summary>
        public void RemoveTagFromSelected(TagItemViewModel model)
        {
            SelectedTags.Remove(model);
            // Two remaining entries mean only the input and clear-all items are left, so the
            // clear-all item at index 1 is removed.
            if (SelectedTags.Count == 2)
            {
                SelectedTags.RemoveAt(1);
            }
            internalSelectedTags = SelectedTags.OfType<TagItemViewModel>().ToList();
            ReportPropertyChanged("IncludeTagsString");
            ReportPropertyChanged("ExcludeTagsString");
            UpdateData();
        }
        /// <summary>
        /// Keeps the selection up to and including the given tag and drops every later one. This
        /// relies on the tags occupying the leading positions of SelectedTags in the same order as
        /// internalSelectedTags.
        /// </summary>
        public void RemoveHierarchyTagFromSelected(TagItemViewModel model)
        {
            // IndexOf returns -1 for a tag not in the list. If the list is non-empty, every
            // selected tag is then removed.
            var index = internalSelectedTags.IndexOf(model);
            if (index < internalSelectedTags.Count - 1)
            {
                for (int i = internalSelectedTags.Count - 1; i > index; i--)
                {
                    SelectedTags.RemoveAt(i);
                }
                internalSelectedTags = internalSelectedTags.Take(index + 1).ToList();
                ReportPropertyChanged("IncludeTagsString");
                ReportPropertyChanged("ExcludeTagsString");
                UpdateData();
            }
        }
        /// <summary>
        /// Refreshes the include/exclude texts and re-runs only ItemsQuery. Tags and font sizes are
        /// left as they are.
        /// </summary>
        public void ToggleExcluded()
        {
            ReportPropertyChanged("IncludeTagsString");
            ReportPropertyChanged("ExcludeTagsString");
            if (internalSelectedTags.Any(item => item.Kind == (int)MediaKind.Unspecified))
            {
                Items = new List<LibraryItemViewModel>();
                Tags = new List<TagItemViewModel>();
                RecalculateTagMediaItems();
                ReportPropertyChanged("Items");
                ReportPropertyChanged("Tags");
                return;
            }

            // IsLoading stays true until the Dispatcher applies the new Items.
            IsLoading = true;
            LibraryAdapter.BeginInvoke(medialibrary =>
            {
                var items = ItemsQuery(medialibrary).OrderBy(item => item.ItemCreationTime).ToList();
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsLoading = false;
                    Items = items;
                    ReportPropertyChanged("Items");
                }));
            });
        }
        /// <summary>
        /// Builds the drag payload from the current selection. It adds a file drop list of local
        /// paths and, for library items, a FileKeyList. Each format is set only when it has
        /// entries.
        /// </summary>
        public System.Windows.DataObject Create(System.Collections.IList items)
        {
            var dataObject = new System.Windows.DataObject();
            var droppedFiles = new System.Collections.Specialized.StringCollection();
            var fileKeysList = new FileKeyList();

            foreach (var itemPath in SelectedItems.OfType<Ellemex.Framework.SmmContracts.MediaLibrary.IMediaItem>())
            {
                var localpath = itemPath.Uri.LocalPath;
                droppedFiles.Add(localpath);
                var item = itemPath as LibraryItemViewModel;
                if (item != null)
                {
                    fileKeysList.Add(item.FileKey);
                }
            }
            if (!fileKeysList.Empty)
            {
                dataObject.SetData(fileKeysList);
            }
            if (droppedFiles.Count > 0)
            {
                dataObject.SetFileDropList(droppedFiles);
            }
            return dataObject;
        }
        /// <summary>
        /// Null becomes EmptyItemsList, so the Count checks below never see null. The property
        /// change is reported before SelectionChanged is raised.
        /// </summary>
        public void SetSelectedItems(IList<IUIMediaItem> value)
        {
            selectedItems = value ?? EmptyItemsList;
            ReportPropertyChanged("SelectedItems");
            selectionChanged(this, EventArgs.Empty);
        }
        private IList<IUIMediaItem> selectedItems = EmptyItemsList;
        public System.Collections.IEnumerable SelectedItems
        {
            get
            {
                return selectedItems;
            }
        }
        [PropertyDependency("SelectedItems")]
        public bool IsSingleSelection
        {
            get
            {
                return selectedItems.Count == 1;
            }
        }
        [PropertyDependency("SelectedItems")]
        public bool IsEmptySelection
        {
            get
            {
                return selectedItems.Count == 0;
            }
        }
        public SelectionSource SelectionSource
        {
            get { return SelectionSource.Default; }
        }
        System.Collections.IEnumerable ISelectionProvider.Items
        {
            get { return this.Items; }
        }
        System.ComponentModel.GroupDescription ISelectionProvider.Description
        {
            get { return null; }
        }
        System.ComponentModel.SortDescription? ISelectionProvider.SortDescription
        {
            get { return null; }
        }
        /// <summary>
        /// Starts as an empty handler, so raising it needs no null check even when nothing is
        /// subscribed.
        /// </summary>
        private EventHandler selectionChanged = (sender, e) => { };
        event EventHandler ISelectionProvider.SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }
        public bool CanSingleSelect
        {
            get { return true; }
        }
    }
}
