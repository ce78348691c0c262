using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.MediaLibrary;
using Elnolin.Plugin.FaceScannerLib;
using Face = Ellemex.Framework.MediaLibrary.Face;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// Writes faces, persons and face groups into the local media library and reports every change
    /// through FaceChanged / PersonChanged (raised on the calling thread, after the save). A face
    /// belongs to no person while its FKPerson is -1; a person without a name is an unnamed person,
    /// the group of faces the scanner found alike (its key face is the face that started it).
    /// </summary>
    public static class FaceOperations
    {
        private const string FaceImageExtension = "jpg";

        public static event EventHandler<FaceDataChangedEventArgs> FaceChanged;

        public static event EventHandler<PersonDataChangedEventArgs> PersonChanged;

        private static LibraryAdapter Library
        {
            get { return MediaLibraries.LocalLibrary; }
        }

        public static string GetFaceImageFilePath(string guid)
        {
            return string.IsNullOrEmpty(guid) ? null : Library.GetFaceItemPath(guid, FaceImageExtension);
        }

        /// <summary>
        /// Stores what the scanner found on a photo: new faces (to be identified), faces found again
        /// (new image and place), faces no longer found (deleted); the photo is marked detected. A
        /// cancelled photo or one no longer in the library is left as it is. False when storing
        /// failed.
        /// </summary>
        public static bool ProcessFaceDetected(Photo photo, FaceDetectedEventArgs e)
        {
            if (photo == null || e == null || photo.IsCanceled)
            {
                return true;
            }

            var created = new List<Face>();
            var modified = new List<Face>();
            var deleted = new List<Face>();
            var changedPersons = new List<Person>();
            if (!Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    File file = File.GetFile(entities, photo.PhotoKey);
                    if (file == null)
                    {
                        return;
                    }

                    foreach (var detected in e.DetectedFaces ?? Enumerable.Empty<Elnolin.Plugin.FaceScannerLib.Face>())
                    {
                        var face = new Face
                        {
                            Guid = detected.Guid,
                            FKFile = file.PKFile,
                            Location = detected.Location != null ? detected.Location.ToString() : null,
                            StateInternal = (int)FaceState.Original,
                            IsManual = false,
                            IsIgnored = false
                        };
                        entities.AddToFace(face);
                        created.Add(face);
                    }

                    foreach (var found in e.ModifiedFaces ?? Enumerable.Empty<Elnolin.Plugin.FaceScannerLib.Face>())
                    {
                        var face = Face.GetFace(entities, found.FaceKey);
                        if (face != null)
                        {
                            face.Guid = found.Guid;
                            face.Location = found.Location != null ? found.Location.ToString() : face.Location;
                            modified.Add(face);
                        }
                    }

                    foreach (var faceKey in (e.DeletedFaces ?? Enumerable.Empty<long>()).Distinct())
                    {
                        var face = Face.GetFace(entities, faceKey);
                        if (face != null)
                        {
                            DeleteFace(entities, face, changedPersons);
                            deleted.Add(face);
                        }
                    }

                    file.StateInternal = (file.StateInternal ?? 0) | (int)SpecialState.FaceDetected;
                    mediaLibrary.Save();
                }))
            {
                return false;
            }

            ReportFaceChanged(FaceDataChangedType.FaceDeleted, deleted);
            ReportFaceChanged(FaceDataChangedType.FaceModified, modified);
            ReportFaceChanged(FaceDataChangedType.FaceCreated, created);
            changedPersons.ForEach(person => ReportPersonChanged(FaceDataChangedType.PersonModified, person));
            return true;
        }

        /// <summary>
        /// Stores the scanner's match for a new face (matchedFaceKey -1: none): a face matching a
        /// named person's face is suggested for that person; one matching an unnamed person's face
        /// joins that unnamed person; one matching nothing starts an unnamed person of its own. A
        /// face the scanner no longer waits for (gone, or already given a state) is left. False when
        /// storing failed.
        /// </summary>
        public static bool SaveFaceMatches(long recognizedFaceKey, long matchedFaceKey, double score)
        {
            Face changed = null;
            Person added = null;
            if (!Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    var face = Face.GetFace(entities, recognizedFaceKey);
                    if (face == null || face.StateInternal != (int)FaceState.Original)
                    {
                        return;
                    }

                    var matched = matchedFaceKey > 0 ? Face.GetFace(entities, matchedFaceKey) : null;
                    var person = matched != null ? GetPerson(entities, matched.FKPerson) : null;
                    face.FKMatchingFace = matched != null ? matched.PKFace : -1;
                    face.MatchingScore = score;
                    if (person == null)
                    {
                        person = added = new Person { PersonName = string.Empty, FKKeyFace = -1 };
                        entities.AddToPerson(person);
                        mediaLibrary.Save();
                    }

                    face.FKPerson = person.PKPerson;
                    face.StateInternal = (int)(IsNamed(person) ? FaceState.Suggested : FaceState.Unnamed);
                    if (person.FKKeyFace == -1)
                    {
                        person.FKKeyFace = face.PKFace;
                    }

                    mediaLibrary.Save();
                    changed = face;
                }))
            {
                return false;
            }

            if (added != null)
            {
                ReportPersonChanged(FaceDataChangedType.PersonAdded, added);
            }

            if (changed != null)
            {
                ReportFaceChanged(FaceDataChangedType.FaceModified, new[] { changed });
            }

            return true;
        }

        /// <summary>
        /// Gives the person a new name. A person that had none becomes a named person: its faces
        /// are confirmed (and the first becomes its key face if it had none).
        /// </summary>
        public static void RenamePerson(long personKey, string newName)
        {
            var named = new List<Face>();
            Person renamed = null;
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    renamed = GetPerson(entities, personKey);
                    if (renamed == null)
                    {
                        return;
                    }

                    if (!IsNamed(renamed))
                    {
                        named.AddRange(entities.Face.Where(face => face.FKPerson == personKey && face.StateInternal == (int)FaceState.Unnamed).ToList());
                        named.ForEach(face => face.StateInternal = (int)FaceState.Confirmed);
                        if (renamed.FKKeyFace == -1 && named.Any())
                        {
                            renamed.FKKeyFace = named[0].PKFace;
                        }
                    }

                    renamed.PersonName = newName;

                    mediaLibrary.Save();
                });

            if (renamed == null)
            {
                return;
            }

            ReportFaceChanged(FaceDataChangedType.UnnamedFaceNamed, named);
            ReportPersonChanged(FaceDataChangedType.PersonRenamed, renamed);
        }

        /// <summary>
        /// Makes the persons one person under the new name: the target keeps its row and gets the
        /// faces of the others, whose rows (and group places) go.
        /// </summary>
        public static void RenamePersons(IEnumerable<long> personKeys, string newName, long targetPersonKey)
        {
            var others = personKeys.Where(key => key != targetPersonKey).Distinct().ToList();
            var moved = new List<Face>();
            var removed = new List<Person>();
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    if (GetPerson(entities, targetPersonKey) == null)
                    {
                        return;
                    }

                    moved.AddRange(entities.Face.Where(face => others.Contains(face.FKPerson)).ToList());
                    moved.ForEach(face => face.FKPerson = targetPersonKey);
                    foreach (var person in entities.Person.Where(person => others.Contains(person.PKPerson)).ToList())
                    {
                        DeletePersonRows(entities, person);
                        removed.Add(person);
                    }

                    mediaLibrary.Save();
                });

            RenamePerson(targetPersonKey, newName);
            ReportFaceChanged(FaceDataChangedType.FaceModified, moved);
            removed.ForEach(person => ReportPersonChanged(FaceDataChangedType.PersonDeleted, person));
            ReportPerson(targetPersonKey, FaceDataChangedType.PersonMerged);
        }

        /// <summary>
        /// Confirms the given faces of an unnamed person as faces of the (named) person; the unnamed
        /// person goes when it has no face left.
        /// </summary>
        public static void MergeUnnamedPersonToPerson(long unnamedPersonKey, long personKey, IEnumerable<long> faceKeys)
        {
            var keys = faceKeys.ToList();
            var moved = new List<Face>();
            Person removed = null;
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    var person = GetPerson(entities, personKey);
                    if (person == null)
                    {
                        return;
                    }

                    moved.AddRange(entities.Face.Where(face => face.FKPerson == unnamedPersonKey && keys.Contains(face.PKFace)).ToList());
                    moved.ForEach(face => Confirm(face, person));
                    var unnamed = GetPerson(entities, unnamedPersonKey);
                    if (unnamed != null && !entities.Face.Any(face => face.FKPerson == unnamedPersonKey))
                    {
                        DeletePersonRows(entities, unnamed);
                        removed = unnamed;
                    }

                    mediaLibrary.Save();
                });

            ReportFaceChanged(FaceDataChangedType.FaceModified, moved);
            if (removed != null)
            {
                ReportPersonChanged(FaceDataChangedType.PersonDeleted, removed);
            }

            ReportPerson(personKey, FaceDataChangedType.PersonMerged);
        }

        /// <summary>
        /// Confirms the face as a face of the person.
        /// </summary>
        public static void ConfirmFace(long faceKey, long personKey)
        {
            Face confirmed = null;
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    var face = Face.GetFace(entities, faceKey);
                    var person = GetPerson(entities, personKey);
                    if (face == null || person == null)
                    {
                        return;
                    }

                    Confirm(face, person);
                    mediaLibrary.Save();
                    confirmed = face;
                });

            if (confirmed != null)
            {
                ReportFaceChanged(FaceDataChangedType.FaceConfirmed, new[] { confirmed });
            }
        }

        /// <summary>
        /// Takes the face off its person (the user said it is not that person); it is no longer
        /// shown nor suggested again.
        /// </summary>
        public static void RemoveFaceFromPerson(long faceKey)
        {
            ChangeFace(faceKey, face =>
                {
                    face.StateInternal = (int)FaceState.ExcludedSilent;
                });
        }

        /// <summary>
        /// Marks the face as no face to show (the user ignored it).
        /// </summary>
        public static void IgnoreFace(long faceKey)
        {
            ChangeFace(faceKey, face =>
                {
                    face.IsIgnored = true;
                    face.StateInternal = (int)FaceState.Ignored;
                });
        }

        /// <summary>
        /// Makes the face the person's key face; a face not confirmed yet is confirmed for the person.
        /// </summary>
        public static void SetPersonKeyFace(long personKey, long faceKey, FaceState faceKind)
        {
            Person changed = null;
            Face confirmed = null;
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    var person = GetPerson(entities, personKey);
                    var face = Face.GetFace(entities, faceKey);
                    if (person == null || face == null)
                    {
                        return;
                    }

                    if (faceKind != FaceState.Confirmed)
                    {
                        Confirm(face, person);
                        confirmed = face;
                    }

                    person.FKKeyFace = face.PKFace;
                    mediaLibrary.Save();
                    changed = person;
                });

            if (confirmed != null)
            {
                ReportFaceChanged(FaceDataChangedType.FaceConfirmed, new[] { confirmed });
            }

            if (changed != null)
            {
                ReportPersonChanged(FaceDataChangedType.PersonModified, changed);
            }
        }

        /// <summary>
        /// Deletes the person: its faces keep their place on the photos but belong to no one.
        /// </summary>
        public static void DeletePerson(long personKey)
        {
            var reset = new List<Face>();
            Person deleted = null;
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    deleted = GetPerson(entities, personKey);
                    if (deleted == null)
                    {
                        return;
                    }

                    reset.AddRange(entities.Face.Where(face => face.FKPerson == personKey).ToList());
                    DeletePersonRows(entities, deleted);
                    mediaLibrary.Save();
                });

            if (deleted == null)
            {
                return;
            }

            ReportFaceChanged(FaceDataChangedType.FaceReset, reset);
            ReportPersonChanged(FaceDataChangedType.PersonDeleted, deleted);
        }

        /// <summary>
        /// Stores a face the user drew on the photo as a confirmed face of the person of that name
        /// (a new person when none has it).
        /// </summary>
        public static void AddManualFace(long photoKey, string location, string personName)
        {
            Face added = null;
            Person newPerson = null;
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    if (File.GetFile(entities, photoKey) == null)
                    {
                        return;
                    }

                    var person = entities.Person.FirstOrDefault(item => item.PersonName == personName);
                    if (person == null)
                    {
                        person = newPerson = new Person { PersonName = personName, FKKeyFace = -1 };
                        entities.AddToPerson(person);
                    }

                    added = new Face { Guid = Ellemex.Framework.MediaLibrary.MediaLibrary.GenerateGuid(), FKFile = photoKey, Location = location, IsManual = true, IsIgnored = false };
                    entities.AddToFace(added);
                    mediaLibrary.Save();
                    Confirm(added, person);
                    mediaLibrary.Save();
                });

            if (newPerson != null)
            {
                ReportPersonChanged(FaceDataChangedType.PersonAdded, newPerson);
            }

            if (added != null)
            {
                ReportFaceChanged(FaceDataChangedType.FaceCreated, new[] { added });
            }
        }

        public static FaceGroup AddFaceGroup(string groupName)
        {
            return Library.Invoke(mediaLibrary =>
                {
                    var group = new FaceGroup { GroupName = groupName };
                    mediaLibrary.Entities.AddToFaceGroup(group);
                    mediaLibrary.Save();
                    return group;
                });
        }

        public static void RenameFaceGroup(long groupKey, string groupName)
        {
            Run(mediaLibrary =>
                {
                    var group = mediaLibrary.Entities.FaceGroup.FirstOrDefault(item => item.PKGroup == groupKey);
                    if (group != null)
                    {
                        group.GroupName = groupName;
                        mediaLibrary.Save();
                    }
                });
        }

        public static void DeleteGroup(long groupKey)
        {
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    foreach (var row in entities.FaceGroupPerson.Where(item => item.FKGroup == groupKey).ToList())
                    {
                        entities.DeleteObject(row);
                    }

                    var group = entities.FaceGroup.FirstOrDefault(item => item.PKGroup == groupKey);
                    if (group != null)
                    {
                        entities.DeleteObject(group);
                    }

                    mediaLibrary.Save();
                });
        }

        /// <summary>
        /// Puts the person into the group, once.
        /// </summary>
        public static void AddFaceGroupPerson(long groupKey, long personKey)
        {
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    if (!entities.FaceGroupPerson.Any(item => item.FKGroup == groupKey && item.FKPerson == personKey))
                    {
                        entities.AddToFaceGroupPerson(new FaceGroupPerson { FKGroup = groupKey, FKPerson = personKey });
                        mediaLibrary.Save();
                    }
                });
        }

        public static void RemoveFaceGroupPerson(long groupKey, long personKey)
        {
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    foreach (var row in entities.FaceGroupPerson.Where(item => item.FKGroup == groupKey && item.FKPerson == personKey).ToList())
                    {
                        entities.DeleteObject(row);
                    }

                    mediaLibrary.Save();
                });
        }

        /// <summary>
        /// Deletes the faces whose photo is no longer in the library.
        /// </summary>
        public static void CleanFaces()
        {
            var deleted = new List<Face>();
            var changedPersons = new List<Person>();
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    var fileKeys = new HashSet<long>(entities.File.Where(file => !file.IsRemoved).Select(file => file.PKFile));
                    deleted.AddRange(entities.Face.Where(face => !fileKeys.Contains(face.FKFile)).ToList());
                    deleted.ForEach(face => DeleteFace(entities, face, changedPersons));
                    mediaLibrary.Save();
                });

            ReportFaceChanged(FaceDataChangedType.FaceDeleted, deleted);
            changedPersons.ForEach(person => ReportPersonChanged(FaceDataChangedType.PersonModified, person));
        }

        /// <summary>
        /// Deletes the faces whose photo is gone, then the unnamed persons left without faces.
        /// </summary>
        public static void CleanAll()
        {
            CleanFaces();
            var deleted = new List<Person>();
            Run(mediaLibrary =>
                {
                    var entities = mediaLibrary.Entities;
                    var personKeys = new HashSet<long>(entities.Face.Select(face => face.FKPerson));
                    deleted.AddRange(entities.Person.Where(person => !IsNamed(person) && !personKeys.Contains(person.PKPerson)).ToList());
                    deleted.ForEach(person => DeletePersonRows(entities, person));
                    mediaLibrary.Save();
                });

            deleted.ForEach(person => ReportPersonChanged(FaceDataChangedType.PersonDeleted, person));
        }

        private static bool IsNamed(Person person)
        {
            return !string.IsNullOrEmpty(person.PersonName);
        }

        private static Person GetPerson(Entities entities, long personKey)
        {
            return personKey == -1 ? null : entities.Person.FirstOrDefault(person => person.PKPerson == personKey);
        }

        private static void Confirm(Face face, Person person)
        {
            face.FKPerson = person.PKPerson;
            face.StateInternal = (int)FaceState.Confirmed;
            if (person.FKKeyFace == -1)
            {
                person.FKKeyFace = face.PKFace;
            }
        }

        /// <summary>
        /// Deletes the face row; a person whose key face it was gets another of its faces (or none).
        /// </summary>
        private static void DeleteFace(Entities entities, Face face, List<Person> changedPersons)
        {
            entities.DeleteObject(face);
            var person = entities.Person.FirstOrDefault(item => item.FKKeyFace == face.PKFace);
            if (person != null)
            {
                var next = entities.Face.FirstOrDefault(item => item.FKPerson == person.PKPerson && item.StateInternal == (int)FaceState.Confirmed);
                person.FKKeyFace = next != null ? next.PKFace : -1;
                changedPersons.Add(person);
            }
        }

        /// <summary>
        /// Deletes the person row and its group places; its faces belong to no one afterwards.
        /// </summary>
        private static void DeletePersonRows(Entities entities, Person person)
        {
            foreach (var face in entities.Face.Where(item => item.FKPerson == person.PKPerson).ToList())
            {
                face.FKPerson = -1;
                if (face.StateInternal == (int)FaceState.Confirmed)
                {
                    face.StateInternal = (int)FaceState.DeletedName;
                }
                else if (face.StateInternal == (int)FaceState.Suggested || face.StateInternal == (int)FaceState.Unnamed)
                {
                    face.StateInternal = (int)FaceState.Original;
                }
            }

            foreach (var row in entities.FaceGroupPerson.Where(item => item.FKPerson == person.PKPerson).ToList())
            {
                entities.DeleteObject(row);
            }

            entities.DeleteObject(person);
        }

        private static void ChangeFace(long faceKey, Action<Face> change)
        {
            Face changed = null;
            Run(mediaLibrary =>
                {
                    var face = Face.GetFace(mediaLibrary.Entities, faceKey);
                    if (face != null)
                    {
                        change(face);
                        mediaLibrary.Save();
                        changed = face;
                    }
                });

            if (changed != null)
            {
                ReportFaceChanged(FaceDataChangedType.FaceModified, new[] { changed });
            }
        }

        /// <summary>
        /// Runs the change on the library; false (and traced) when it failed.
        /// </summary>
        private static bool Run(Action<Ellemex.Framework.MediaLibrary.MediaLibrary> change)
        {
            try
            {
                Library.Invoke(change);
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("FaceOperations: " + ex);
                return false;
            }
        }

        private static void ReportPerson(long personKey, FaceDataChangedType type)
        {
            var person = Library.Invoke(mediaLibrary => GetPerson(mediaLibrary.Entities, personKey));
            if (person != null)
            {
                ReportPersonChanged(type, person);
            }
        }

        private static void ReportFaceChanged(FaceDataChangedType type, IList<Face> faces)
        {
            var handler = FaceChanged;
            if (handler != null && faces.Count > 0)
            {
                handler(null, new FaceDataChangedEventArgs { ChangedType = type, Faces = faces });
            }
        }

        private static void ReportPersonChanged(FaceDataChangedType type, Person person)
        {
            var handler = PersonChanged;
            if (handler != null)
            {
                handler(null, new PersonDataChangedEventArgs { ChangedType = type, Person = person });
            }
        }
    }
}
