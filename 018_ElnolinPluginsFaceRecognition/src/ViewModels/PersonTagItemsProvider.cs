/*
 * Supplies tag items, one per named person in the local media library. The list is built on the
 * first Items read and then kept in step with person change events. Items runs the load under a
 * lock and subscribes to FaceOperations.PersonChanged once, and the handler edits the same list
 * under the same lock. Each PersonTagItem lazily works out its file count and related file keys
 * from Face rows for that person.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using EvdaZa.Helper;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Composition;
using Elnolin.Sdk.Interfaces;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    [ExportTagItemsProvider]
    public class PersonTagItemsProvider : IItemsProvider
    {
        #region Private

        /// <summary>
        /// A tag entry for one person, keyed by the person's primary key, with results computed
        /// lazily and cached.
        /// </summary>
        private class PersonTagItem : ITagItem
        {
            private List<long> relatedFileKeys;

            /// <summary>
            /// -1 means not yet computed. GetRelatedFiles also overwrites this field.
            /// </summary>
            private int occurrence = -1;

            public PersonTagItem()
            {
            }

            #region ITagItem Members

            public string Title { get; set; }

            public long EntityKey { get; set; }

            public bool IsExcluded { get; set; }

            public TagKind Kind
            {
                get { return TagKind.Person; }
            }

            public int SubKind
            {
                get { return 0; }
            }

            public int Occurrence
            {
                get
                {
                    // Counts distinct files that hold a Confirmed or DeletedName face of this
                    // person, synchronously, and caches the result. GetRelatedFiles later replaces
                    // it with a Confirmed-only count. Example: Confirmed faces in files 7, 7 and 9
                    // plus a DeletedName face in 11 give 3 here but 2 after GetRelatedFiles.
                    if (this.occurrence < 0)
                    {
                        MediaLibraries.LocalLibrary.Invoke(mediaLibrary =>
                            {
                                var mlEntities = mediaLibrary.Entities;
                                this.occurrence = (from face in mlEntities.Face
                                                   where face.FKPerson == this.EntityKey &&
                                                         (face.StateInternal == (short)FaceState.Confirmed ||
                                                          face.StateInternal == (short)FaceState.DeletedName)
                                                   select face.FKFile).Distinct().Count();
                            });
                    }

                    return this.occurrence;
                }
            }

            public IEnumerable<long> GetRelatedFiles(bool isReset)
            {
                if (this.relatedFileKeys == null || isReset)
                {
                    // Cleared first so that, if the wait ends before the query assigns a result,
                    // the null check below falls back to an empty list.
                    this.relatedFileKeys = null;
                    var task = MediaLibraries.LocalLibrary.BeginInvoke(mediaLibrary =>
                        {
                            var mlEntities = mediaLibrary.Entities;
                            this.relatedFileKeys = (from face in mlEntities.Face
                                                    where face.FKPerson == this.EntityKey &&
                                                          face.StateInternal == (short)FaceState.Confirmed
                                                    select face.FKFile).Distinct().ToList();
                            this.occurrence = this.relatedFileKeys.Count;
                        });

                    // The query is queued asynchronously and then blocked on here. The wait can
                    // also end because the app is closing.
                    SimpleTaskThreadPool.WaitDispatchOperationOrAppClosing(task);

                    if (this.relatedFileKeys == null)
                        this.relatedFileKeys = new List<long>();
                }

                return this.relatedFileKeys;
            }

            public bool IsRelatedFilesChanged
            {
                // Constant false; cached keys are refreshed only through isReset.
                get { return false; }
            }

            #endregion
        }

        #endregion

        #region IItemsProvider Members

        /// <summary>
        /// Guards persons across the lazy load in Items and the change handler.
        /// </summary>
        private object syncObj = new object();

        public IList Items
        {
            get
            {
                lock (this.syncObj)
                {
                    // A null list means the load has not happened yet. After it runs, the list is
                    // non-null, so the query and the event subscription each happen once.
                    if (this.persons == null)
                    {
                        List<PersonTagItem> personsFromMediaLib = null;
                        // Get data from MediaLibrary
                        this.persons = new List<PersonTagItem>();
                        MediaLibraries.LocalLibrary.Invoke(mediaLibrary =>
                            {
                                // Only persons with a key face above zero and a non-empty name
                                // become tags.
                                var query = from person in mediaLibrary.Entities.Person
                                            where person.FKKeyFace > 0 && !string.IsNullOrEmpty(person.PersonName)
                                            select new PersonTagItem
                                                {
                                                    EntityKey = person.PKPerson,
                                                    Title = person.PersonName
                                                };

                                personsFromMediaLib = query.ToList();
                            }, priority: DispatcherPriority.Normal);

                        // If the callback never assigned a result, the list stays empty but still
                        // counts as loaded.
                        if (personsFromMediaLib != null)
                            this.persons.AddRange(personsFromMediaLib);

                        FaceOperations.PersonChanged += this.FaceOperations_PersonChanged;
                    }

                    return this.persons;
                }
            }
        }

        #endregion

        #region FaceOperations_PersonChanged

        /// <summary>
        /// Null arguments throw, and persons without a positive key are ignored. The handler is
        /// attached only after persons was created, so the list exists whenever this runs.
        /// </summary>
        private void FaceOperations_PersonChanged(object sender, PersonDataChangedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            if (e.Person == null || e.Person.PKPerson <= 0)
                return;

            lock (this.syncObj)
            {
                PersonTagItem deletedItem;
                switch (e.ChangedType)
                {
                    case FaceDataChangedType.PersonAdded:
                        if (!string.IsNullOrEmpty(e.Person.PersonName))
                        {
                            // Adds only when no entry with this key exists, so repeated Added
                            // events do not duplicate tags.
                            if (!this.persons.Where(item => item.EntityKey == e.Person.PKPerson).Any())
                            {
                                this.persons.Add(new PersonTagItem { Title = e.Person.PersonName, EntityKey = e.Person.PKPerson });
                            }
                        }
                        break;
                    case FaceDataChangedType.PersonModified:
                    case FaceDataChangedType.PersonRenamed:
                    case FaceDataChangedType.PersonMerged:
                        {
                            // An empty name removes the tag, a non-empty name retitles the
                            // existing item and keeps its cached counts, and an unknown person
                            // with a name is added.
                            var personItem = this.persons.Where(item => item.EntityKey == e.Person.PKPerson).FirstOrDefault();
                            if (personItem != null)
                            {
                                if (string.IsNullOrEmpty(e.Person.PersonName))
                                {
                                    this.persons.Remove(personItem);
                                }
                                else
                                {
                                    personItem.Title = e.Person.PersonName;
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(e.Person.PersonName))
                                {
                                    this.persons.Add(new PersonTagItem { Title = e.Person.PersonName, EntityKey = e.Person.PKPerson });
                                }
                            }
                        }
                        break;
                    case FaceDataChangedType.PersonDeleted:
                        // Removes the matching entry if one is present; an unknown key is a no-op.
                        deletedItem = this.persons.Where(item => item.EntityKey == e.Person.PKPerson).FirstOrDefault();
                        if (deletedItem != null)
                        {
                            this.persons.Remove(deletedItem);
                        }
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Null until Items is first read.
        /// </summary>
        List<PersonTagItem> persons;
    }
}
