/*
 * Supplies the "Faces" item-info field for pictures, listing the named people found in the
 * inspected files. Inspect2 gathers file keys, either the ones passed in or the faces selected in
 * the faces browsing view. It checks the license, then queries the local library in batches and
 * groups the names into display rows. InspectItem does a similar lookup for each photo and hands
 * the results to a callback. Static face and person change events are turned into item-changed
 * reports, so each instance stays subscribed until Dispose is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Objects;
using System.Linq;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    [ExportItemInfoInspector("Faces", MediaKind.Picture)]
    public sealed class FacesInfoInspector : ItemInfoInspector, IDisposable
    {
        private List<string> personNames;

        /// <summary>
        /// The faces browsing view model is resolved from the composition container on the first
        /// access to Value, not at construction.
        /// </summary>
        private Lazy<FacesBrowsingViewModel> lazyFacesBrowsingViewModel = CompositionHelper.Default.Container.GetExport<FacesBrowsingViewModel>();

        /// <summary>
        /// The static events keep this instance reachable, so Dispose must run to unsubscribe it.
        /// </summary>
        public FacesInfoInspector()
        {
            FaceOperations.FaceChanged += this.FaceOperations_FaceChanged;
            FaceOperations.PersonChanged += this.FaceOperations_PersonChanged;
        }


        /// <summary>
        /// Asynchronously collects the file keys of every face assigned to the changed person and
        /// reports them as modified for the "Faces" field. A file appears once per matching face.
        /// </summary>
        private void FaceOperations_PersonChanged(object sender, PersonDataChangedEventArgs e)
        {
            if (e != null)
            {
                MediaLibraries.LocalLibrary.BeginInvoke((MediaLibrary mediaLibrary) =>
                    {
                        var queryable = mediaLibrary.Entities.Face.Where(face => face.FKPerson == e.Person.PKPerson)
                            .Select(face => face.FKFile);

                        var faces = queryable.ToList();

                        this.ReportItemInfoChanged(
                            new ItemInfoChangedExEventArgs
                            {
                                MediaInfoField = "Faces", 
                                ModifiedItems = faces,
                            });
                    });
            }
        }

        private void FaceOperations_FaceChanged(object sender, Elnolin.Plugins.FaceRecognition.Helpers.FaceDataChangedEventArgs e)
        {
            // Only these four change types lead to a report; any other change type is ignored.
            if (e != null && (e.ChangedType == FaceDataChangedType.FaceModified
                              || e.ChangedType == FaceDataChangedType.FaceConfirmed
                              || e.ChangedType == FaceDataChangedType.FaceCreated
                              || e.ChangedType == FaceDataChangedType.FaceDeleted))
            {
                MediaLibraries.LocalLibrary.BeginInvoke((MediaLibrary mediaLibrary) =>
                    {
                        var entities = mediaLibrary.Entities;

                        // The face file keys are copied into a list inside the library callback.
                        // Duplicates are kept when several changed faces share a file.
                        var fileKeys = e.Faces.Select(face => face.FKFile);

                        var fileKeyEnumerator = fileKeys.GetEnumerator();

                        var list = new List<long>();
                        while (fileKeyEnumerator.MoveNext())
                        {
                            list.Add(fileKeyEnumerator.Current);
                        }

                        this.ReportItemInfoChanged(
                            new ItemInfoChangedExEventArgs
                            {
                                MediaInfoField = "Faces",
                                ModifiedItems = list,
                            });
                    });
            }
        }

        /// <summary>
        /// Reset must run before Inspect2. personNames is created only here, and Inspect2 appends
        /// to it without clearing it.
        /// </summary>
        public override void Reset()
        {
            this.personNames = new List<string>();
        }

        /// <summary>
        /// Returns false for any input; this inspector fills ItemsInfo through Inspect2.
        /// </summary>
        public override bool Inspect(IEnumerable items)
        {
            return false;
        }

        public override bool Inspect2(IEnumerable<long> fileKeys)
        {
            this.ItemsInfo.Clear();

            // While the faces browsing view is active, the selected faces replace the given keys,
            // reduced to distinct file keys. If nothing is selected, the method returns false.
            if (lazyFacesBrowsingViewModel.Value.IsActive)
            {
                var selectedItems = lazyFacesBrowsingViewModel.Value.SelectedFaceItems;

                if (selectedItems.IsNullOrEmpty())
                {
                    return false;
                }

                fileKeys = selectedItems.OfType<FaceItemViewModel>().Select(item => item.FileKey).Distinct().ToList();
            }

            if (fileKeys.IsNullOrEmpty())
            {
                return false;
            }

            if (!FaceLicenseHelper.IsFaceRecognitionLicensed)
            {
                return false;
            }

            // Keys are queried in batches of 200. For example, 450 keys give batches of 200 and
            // 200, each followed by Skip(200), and then 50. Because 50 is not 200 the list becomes
            // null and the loop ends. With exactly 400 keys, the loop ends instead because the
            // skipped remainder is empty.
            IEnumerable<long> fileKeyList = fileKeys.ToList();
            while (!fileKeyList.IsNullOrEmpty())
            {
                var take = fileKeyList.Take(200);
                fileKeyList = take.Count() == 200 ? fileKeyList.Skip(200) : null;

                this.personNames.AddRange(GetFacesFromMediaItem(take));
            }

            // Each distinct non-empty name becomes one row, with a count when it repeats. For
            // example, Ann, Ann, Bo become "Ann (2)" and "Bo".
            var nameGroups = personNames.GroupBy(personName => personName);
            foreach (var group in nameGroups)
            {
                if (!string.IsNullOrEmpty(group.Key))
                {
                    var name = group.Key;

                    var count = group.Count();
                    if (count > 1)
                    {
                        name += $" ({count})";
                    }

                    this.ItemsInfo.Add(new KeyValuePair<string, string>(name, null));
                }
            }

            // If no names were found, a two-space placeholder row is added, so a true result never
            // leaves ItemsInfo empty.
            if (!this.ItemsInfo.Any())
            {
                this.ItemsInfo.Add(new KeyValuePair<string, string>("  ", null));
            }

            return true;
        }

        /// <summary>
        /// Runs synchronously on the local library. For each LibraryItemViewModel it passes the
        /// photo and its person names to func, and it skips items of other types. It returns true
        /// even when no photo has names.
        /// </summary>
        public override bool InspectItem(IEnumerable items, Action<object, IList<string>> func)
        {
            if (items.IsNullOrEmpty())
            {
                return false;
            }

            if (!FaceLicenseHelper.IsFaceRecognitionLicensed)
            {
                return false;
            }

            var photoItems = items.OfType<LibraryItemViewModel>().ToList();

            MediaLibraries.LocalLibrary.Invoke(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;

                    foreach (var photo in photoItems)
                    {
                        // Keeps faces in the Done state whose FKPerson is not -1 and whose person
                        // has a non-empty name. A name is listed once per matching face.
                        var photoFileKeysQuery = from face in entities.Face
                            where
                                photo.FileKey == face.FKFile && face.FKPerson != -1
                            from person in entities.Person
                            where person.PKPerson == face.FKPerson
                            where face.StateInternal == (int)FaceState.Done
                            where !string.IsNullOrEmpty(person.PersonName)
                            select person.PersonName;

                        var personNames = photoFileKeysQuery.ToList();

                        func(photo, personNames);
                    }
                },
                DispatcherPriority.Normal);

            return true;
        }

        /// <summary>
        /// Applies the same filters as InspectItem, but to a whole batch of file keys at once. It
        /// returns the names flattened across all files, with repeats kept so the caller can count
        /// them.
        /// </summary>
        private static IList<string> GetFacesFromMediaItem(IEnumerable<long> fileKeys)
        {
            return MediaLibraries.LocalLibrary.Invoke(
                mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;

                    var faces = entities.Face.Where(face => face.StateInternal == (int)FaceState.Done)
                        .Where(face => face.FKPerson != -1
                        && fileKeys.Contains(face.FKFile));

                    var queryable = from face in faces 
                                          from person in entities.Person 
                                          where person.PKPerson == face.FKPerson
                                          && !string.IsNullOrEmpty(person.PersonName)
                                          select person.PersonName;

                    var list = queryable.ToList();
                    return list;
                },
                DispatcherPriority.Normal);
        }

        /// <summary>
        /// Only the explicit Dispose path unsubscribes, because the class has no finalizer that
        /// passes false.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                FaceOperations.FaceChanged -= this.FaceOperations_FaceChanged;
                FaceOperations.PersonChanged -= this.FaceOperations_PersonChanged;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
