using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    /// <summary>
    /// Represent a Person group
    /// </summary>
    public interface IPersonGroup
    {
        /// <summary>
        /// The unique identifier of the PersonGroup
        /// </summary>
        PersonGroupId PersonGroupId { get; }
        /// <summary>
        /// The name of the PersonGroup
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// The person that are part of this group
        /// </summary>
        IEnumerable<PersonId> PersonsInGroup { get; }

        /// <summary>
        /// Add a Person to the Group
        /// </summary>
        /// <param name="personId">The Id of the Person</param>
        void AddPersonToGroup(PersonId personId);

        /// <summary>
        /// Add several Persons to the Group
        /// </summary>
        /// <param name="personIds">The Ids of the Persons</param>
        void AddPersonRangeToGroup(IEnumerable<PersonId> personIds);

        /// <summary>
        /// Remove a Person from the Group
        /// </summary>
        /// <param name="personId">The Id of the Person</param>
        void RemovePerson(PersonId personId);

        /// <summary>
        /// Remove several Persons from the Person
        /// </summary>
        /// <param name="personIds">The Ids of the Persons</param>
        void RemovePersonRange(IEnumerable<PersonId> personIds);
    }
}
