using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.Model
{
    /// <summary>
    /// A person of the start page tile: key, name, key face and the faces shown for it.
    /// </summary>
    public class PersonInformation
    {
        public PersonInformation(IGrouping<Person, Face> grouping)
        {
            this.PersonKey = grouping.Key.PKPerson;
            this.PersonName = grouping.Key.PersonName;
            this.KeyFace = grouping.Key.FKKeyFace;
            this.FaceList = grouping.ToList();
        }

        public long PersonKey { get; private set; }

        public string PersonName { get; set; }

        public long KeyFace { get; private set; }

        public List<Face> FaceList { get; private set; }

        public void AddFaces(IEnumerable<Face> faces)
        {
            this.FaceList.AddRange(faces.Where(face => !this.FaceList.Contains(face)));
        }
    }
}
