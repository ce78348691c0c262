/*
 * Defines the exceptions raised by the global metadata store: a general one derived from
 * SmmException, and a database subclass that also carries a DBErrorCode. The database exception
 * keeps its code across serialization by writing it in GetObjectData and reading it back in its
 * protected serialization constructor. Both sides use the same "DBErrorCode" key, so they must
 * stay in step.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalMetadataStore
{
    [Serializable]
    public class GlobalMetadataStoreException : SmmException
    {
        #region Construction & Destruction

        public GlobalMetadataStoreException()
            : base()
        { }


        public GlobalMetadataStoreException(string message)
            : base(message)
        { }


        public GlobalMetadataStoreException(string message, Exception innerException)
            : base(message, innerException)
        { }


        protected GlobalMetadataStoreException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }

    [Serializable]
    public class GlobalMetadataStoreDatabaseException : GlobalMetadataStoreException
    {
        #region Construction & Destruction

        public GlobalMetadataStoreDatabaseException()
            : base()
        { }


        public GlobalMetadataStoreDatabaseException(string message)
            : base(message)
        { }


        public GlobalMetadataStoreDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        { }


        protected GlobalMetadataStoreDatabaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the code under the same key that GetObjectData writes. Renaming either side
            // would make deserialization fail to find the value.
            this.DBErrorCode = (DBErrorCode)info.GetValue(@"DBErrorCode", typeof(DBErrorCode));
        }


        /// <summary>
        /// Chains to the parameterless base constructor, so no message is supplied; only the error
        /// code is set.
        /// </summary>
        public GlobalMetadataStoreDatabaseException(DBErrorCode errorCode)
        {
            this.DBErrorCode = errorCode;
        }


        public GlobalMetadataStoreDatabaseException(DBErrorCode errorCode, string message)
            : base(message)
        {
            this.DBErrorCode = errorCode;
        }


        public GlobalMetadataStoreDatabaseException(DBErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            this.DBErrorCode = errorCode;
        }


        /// <summary>
        /// Takes the code from the caller and does not read it from info, unlike the other
        /// serialization constructor.
        /// </summary>
        protected GlobalMetadataStoreDatabaseException(DBErrorCode errorCode, SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.DBErrorCode = errorCode;
        }

        #endregion

        #region Public interface
        
        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Written after the base data so that everything the base type stores is kept
            // alongside the code.
            info.AddValue(@"DBErrorCode", this.DBErrorCode);
        }

        /// <summary>
        /// Only the constructors assign this. Constructors that take no code leave it at the
        /// default value of DBErrorCode.
        /// </summary>
        public DBErrorCode DBErrorCode { get; private set; }
        #endregion
    }
}
