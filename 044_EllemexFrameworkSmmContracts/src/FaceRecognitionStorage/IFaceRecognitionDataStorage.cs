/*
 * Declares a disposable store for face-recognition data: person groups, faces and persons, each
 * with create, delete, list-all and get-by-id operations plus batched Range variants. The Create
 * methods return ids, which callers resolve to objects through the Get methods. Subscribers to the
 * DataChanged event receive DataChangedEventArgs.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    public interface IFaceRecognitionDataStorage : IDisposable
    {
        event EventHandler<DataChangedEventArgs> DataChanged;

        PersonGroupId CreateGroup(string name);

        IEnumerable<PersonGroupId> CreateGroupRange(IEnumerable<string> names);

        void DeleteGroup(PersonGroupId groupId);

        void DeleteGroupRange(IEnumerable<PersonGroupId> groupIds);

        IEnumerable<PersonGroupId> GetAllPersonGroups();

        IPersonGroup GetPersonGroup(PersonGroupId groupId);

        IEnumerable<IPersonGroup> GetPersonGroupRange(IEnumerable<PersonGroupId> groupIds);

        FaceId CreateFace(MediaObjectId sourceFile, Rectangle faceRegionOnImage);

        void DeleteFace(FaceId faceId);

        void DeleteFaceRange(IEnumerable<FaceId> faceIds);

        IEnumerable<FaceId> GetAllFaces();

        IFace GetFace(FaceId faceId);

        IEnumerable<IFace> GetFaceRange(IEnumerable<FaceId> faceIds);

        /// <summary>
        /// A person needs a key face id, which this interface hands out only through CreateFace or
        /// GetAllFaces, so a face must exist before the person that uses it.
        /// </summary>
        PersonId CreatePerson(string name, FaceId keyFaceId);

        void DeletePerson(PersonId personId);

        void DeletePersonRange(IEnumerable<PersonId> personIds);

        IEnumerable<PersonId> GetAllPersons();

        IPerson GetPerson(PersonId personId);

        IEnumerable<IPerson> GetPersonRange(IEnumerable<PersonId> personIds);
    }
}
