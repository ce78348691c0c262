/*
 * Three id kinds each pass a MediaObjectIdType to a shared internal constructor, which stores that
 * type's number as the folder id. IsFace, IsPerson and IsPersonGroup recover the kind by comparing
 * FolderId with -1, -2 and -3.
 */
using System;
using System.Linq;

namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    public class FaceRecognitionId : MediaObjectId
    {
        internal FaceRecognitionId(MediaObjectIdType idType, string name)
        {
            // A name containing ':' is parsed by SetId as a serialized "folder:base" string, so
            // the folder id comes from the string and idType is ignored; for example, "-2:abc"
            // gives folder -2 and base "abc". SetId throws unless the split yields exactly two
            // parts with a numeric first part.
            if (name.Contains(':'))
            {
                SetId(name);
            }
            else
            {
                this.FolderId = (int)idType;
                this.BaseName = name;
            }
        }

        public bool IsPerson()
        {
            return FolderId == -2L;
        }

        public bool IsFace()
        {
            return FolderId == -1L;
        }

        public bool IsPersonGroup()
        {
            return FolderId == -3L;
        }
    }

    public class FaceId : FaceRecognitionId
    {
        /// <summary>
        /// An empty name contains no ':', so the parameterless constructors take the direct path
        /// and leave an empty base name.
        /// </summary>
        public FaceId() : base(MediaObjectIdType.Face, "") { }
        public FaceId(string name) : base(MediaObjectIdType.Face, name) { }
    }

    public class PersonId : FaceRecognitionId
    {
        public PersonId() : base(MediaObjectIdType.Person, "") { }
        public PersonId(string name) : base(MediaObjectIdType.Person, name) { }
    }

    public class PersonGroupId : FaceRecognitionId
    {
        public PersonGroupId() : base(MediaObjectIdType.Group, "") { }
        public PersonGroupId(string name) : base(MediaObjectIdType.Group, name) { }
    }
}
