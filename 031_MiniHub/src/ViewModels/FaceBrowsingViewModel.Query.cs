namespace MiniHub.ViewModels
{
    using System.Linq;

    using Ellemex.Framework.MediaLibrary;

    public partial class FaceBrowsingViewModel
    {
        /// <summary>
        /// Every face of the library with its file and, when it belongs to a person, that person's
        /// name (none for a face of no person).
        /// </summary>
        private IQueryable<FaceItemViewModel> BaseQuery(Entities entities)
        {
            return from face in entities.Face
                   join file in entities.File on face.FKFile equals file.PKFile
                   join person in entities.Person on face.FKPerson equals person.PKPerson into persons
                   from person in persons.DefaultIfEmpty()
                   select new FaceItemViewModel(file)
                   {
                       FaceKey = face.PKFace,
                       PersonKey = face.FKPerson,
                       PersonName = person != null ? person.PersonName : null,
                       MatchingScore = face.MatchingScore
                   };
        }
    }
}
