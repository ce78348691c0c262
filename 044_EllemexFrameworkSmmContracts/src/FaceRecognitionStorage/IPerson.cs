using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    /// <summary>
    /// Represents a Person
    /// </summary>
    public interface IPerson
    {
        /// <summary>
        /// The unique identifier of the Person
        /// </summary>
        PersonId PersonId { get; }
        /// <summary>
        /// The name of the person
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// The group in which the Person is part of (e.g. Work colleagues, Friends, Family,...)
        /// </summary>
        IEnumerable<PersonGroupId> Groups { get; }
        /// <summary>
        /// The Face of the person that is used to display in view
        /// </summary>
        FaceId KeyFace { get; set; }
        /// <summary>
        /// All Faces that  are associated with this Person
        /// </summary>
        IEnumerable<FaceId> Faces { get; }

        /// <summary>
        /// Adds a Face to the Person
        /// </summary>
        /// <param name="faceId">The id of the face to add to the person</param>
        void AddFace(FaceId faceId);

        /// <summary>
        /// Adds several Faces to the Person
        /// </summary>
        /// <param name="faceIds">The ids of the faces to add to the person</param>
        void AddFaceRange(IEnumerable<FaceId> faceIds);

        /// <summary>
        /// Remove a faces from the person
        /// </summary>
        /// <param name="faceId">The Id of the face</param>
        void RemoveFace(FaceId faceId);

        /// <summary>
        /// Remove several faces from the person
        /// </summary>
        /// <param name="faceIds">The ids of the faces</param>
        void RemoveFaceRange(IEnumerable<FaceId> faceIds);
    }
}
