/*
 * Finds the library files that match the chosen tags and persons of the tag view, and the files
 * shared by a set of persons. ItemsQuery loads every predefined tag row and every face used for a
 * representative image, groups them into per-file key lists, then keeps each file whose membership
 * agrees with each chosen entry.
 */
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    public partial class ImageVideoTagsViewModel
    {
        /// <summary>
        /// The files of the browsed media kinds that carry every chosen tag and person and none of
        /// the excluded ones.
        /// </summary>
        private IQueryable<LibraryItemViewModel> ItemsQuery(MediaLibrary mediaLibrary)
        {
            var entities = mediaLibrary.Entities;
            var kinds = MediaKinds.ToList();
            // Snapshot of the chosen entries, so later changes do not alter this query.
            var chosen = internalSelectedTags.ToList();
            // Cross join matched by name: a FileTag2 row belongs to a tag when its Tag text equals
            // TagName, and PrimaryKey is taken as the file key.
            var tagRows = from tag in entities.Tag
                          from row in entities.FileTag2
                          where row.KeyType == FileTagKeyType_Old.Predefined && row.Tag == tag.TagName
                          select new TagFile { FileKey = row.PrimaryKey, TagKey = tag.PKTag };
            var personRows = from face in entities.Face
                             where face.StateInternal == (int)DetectedFaceLibraryState.isUsedForRepresentativeImage
                             select new PersonFile { FileKey = face.FKFile, PersonKey = face.FKPerson };
            // ToDictionary throws if a file key comes twice, so each grouped entry must stand for
            // a distinct file.
            var tagsOfFiles = GroupTags(tagRows).ToDictionary(item => item.FileKey, item => item.Tags);
            var personsOfFiles = GroupPersons(personRows).ToDictionary(item => item.FileKey, item => item.Persons);

            // For an included tag (IsExcluded false) the file must carry it; for an excluded one
            // it must not. For example, with tag 7 included and person 4 excluded, a file with
            // tags [2,7] and no person 4 passes. With nothing chosen, All is true and every file
            // of the kinds passes.
            return entities.File
                .Where(file => kinds.Contains(file.MediaKind))
                .Where(file => chosen.All(tag => tag.IsExcluded != Carries(tag, file.PKFile, tagsOfFiles, personsOfFiles)))
                .Select(file => new LibraryItemViewModel(file));
        }

        private static bool Carries(TagItemViewModel tag, long fileKey, IDictionary<long, List<long>> tagsOfFiles, IDictionary<long, List<long>> personsOfFiles)
        {
            List<long> keys;
            // Kind decides the table: person entries look at the faces, all others at the tags.
            var table = tag.Kind == (int)TagKind.Person ? personsOfFiles : tagsOfFiles;
            // A file with no row in the table carries nothing, so the result is false.
            return table.TryGetValue(fileKey, out keys) && keys.Contains(tag.Key);
        }

        /// <summary>
        /// The files in which every given person was found (none when no person is given).
        /// </summary>
        public static IEnumerable<long> GetIntersectFileKeysForPersons(MediaLibrary mediaLibrary, IEnumerable<long> persons)
        {
            // Null marks that no person has been seen yet, which is different from an empty
            // intersection.
            List<long> result = null;
            foreach (var person in persons)
            {
                // Local copy of the loop variable for the query's lambda.
                var key = person;
                var files = mediaLibrary.Entities.Face
                    .Where(face => face.FKPerson == key && face.StateInternal == (int)DetectedFaceLibraryState.isUsedForRepresentativeImage)
                    .Select(face => face.FKFile).Distinct().ToList();
                // The first person's files seed the result and each later person narrows it. For
                // example, {1,2,3} and then {2,3,5} give {2,3}.
                result = result == null ? files : result.Intersect(files).ToList();
            }

            // An empty person list leaves the result null, which becomes an empty list here.
            return result ?? new List<long>();
        }
    }
}
