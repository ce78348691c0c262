using System.Linq;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    public partial class FacesStartPageTaskViewModel
    {
        /// <summary>
        /// The faces the tile shows, per person: a named person's confirmed faces, an unnamed
        /// person's faces; faces on photos that are offline are left out while offline files are
        /// hidden.
        /// </summary>
        private IQueryable<IGrouping<Person, Face>> BuildQuery(Entities entities)
        {
            var faces = from face in entities.Face
                        from person in entities.Person
                        where person.PKPerson == face.FKPerson &&
                              (face.StateInternal == (int)FaceState.Confirmed || (string.IsNullOrEmpty(person.PersonName) && face.StateInternal == (int)FaceState.Unnamed))
                        select new { face, person };
            if (this.hideOfflineFiles)
            {
                faces = faces.Where(item => entities.File.Any(file => file.PKFile == item.face.FKFile && file.Uri != null && System.IO.File.Exists(file.Uri.LocalPath)));
            }

            return faces.GroupBy(item => item.person, item => item.face);
        }
    }
}
