/*
 * Exception the shared data store throws for invalid ids, locked or unopenable files and version
 * conflicts; it adds only constructors to SmmException.
 */
using System;
using Ellemex.Framework.SmmContracts;
using System.Runtime.Serialization;

namespace Ellemex.Framework.SmmBasics
{
    [Serializable]
    public class SharedDataStoreException : SmmException
    {
        public SharedDataStoreException() { }

        public SharedDataStoreException(string msg)
            : base(msg)
        { }

        public SharedDataStoreException(string msg, Exception ex)
            : base(msg, ex)
        { }

        protected SharedDataStoreException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }
    }
}
