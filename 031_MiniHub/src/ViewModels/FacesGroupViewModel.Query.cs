/*
 * Builds the two queries of a face group view: the faces of the group's persons with their files
 * and person rows, and the non-empty names of those persons. Both read GroupKey once into a local
 * before the query is built.
 */
using System.Linq;
using Ellemex.Framework.MediaLibrary;

namespace MiniHub.ViewModels
{
    public partial class FacesGroupViewModel
    {
        /// <summary>
        /// The faces of the persons of the current person group, with their files.
        /// </summary>
        private static IQueryable<FaceItemViewModel> MainQuery(MediaLibrary mediaLibrary)
        {
            var entities = mediaLibrary.Entities;
            // Copied into a local so that the query compares against this value.
            var groupKey = GroupKey;
            // The group's person keys are fetched at once with ToList, so the face query below
            // filters against an in-memory list through Contains.
            var persons = entities.FaceGroupPerson.Where(item => item.FKGroup == groupKey).Select(item => item.FKPerson).ToList();
            // Unlike the left join of FaceBrowsingViewModel.BaseQuery, this is an inner join on
            // Person: a face whose person has no Person row is left out.
            return from face in entities.Face
                   where persons.Contains(face.FKPerson)
                   join file in entities.File on face.FKFile equals file.PKFile
                   join person in entities.Person on face.FKPerson equals person.PKPerson
                   select new FaceItemViewModel(file)
                   {
                       FaceKey = face.PKFace,
                       PersonKey = face.FKPerson,
                       PersonName = person.PersonName,
                       MatchingScore = face.MatchingScore
                   };
        }

        /// <summary>
        /// The names of the persons of the current person group.
        /// </summary>
        private static IQueryable<string> TitleQuery(MediaLibrary mediaLibrary)
        {
            var entities = mediaLibrary.Entities;
            var groupKey = GroupKey;
            // Nothing removes repeats, so a person listed twice in the group gives its name twice.
            return from member in entities.FaceGroupPerson
                   where member.FKGroup == groupKey
                   join person in entities.Person on member.FKPerson equals person.PKPerson
                   where !string.IsNullOrEmpty(person.PersonName)
                   select person.PersonName;
        }
    }
}
