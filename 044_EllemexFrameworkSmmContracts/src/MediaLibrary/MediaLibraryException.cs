/*
 * Two serializable exceptions that follow the standard four-constructor pattern.
 * InvalidDatabaseException derives from MediaLibraryException, so a handler for the base type also
 * catches it.
 */
using System;
using System.Runtime.Serialization;

namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    [Serializable]
    public class MediaLibraryException : Exception
    {
        public MediaLibraryException() { }
        public MediaLibraryException(string message) : base(message) { }
        public MediaLibraryException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// This protected constructor lets the [Serializable] exception be rebuilt from
        /// SerializationInfo during deserialization. Neither type adds fields, so the base
        /// Exception data is all that needs restoring.
        /// </summary>
        protected MediaLibraryException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }

        [Serializable]
        public class InvalidDatabaseException : MediaLibraryException
        {
            public InvalidDatabaseException() { }
            public InvalidDatabaseException(string message) : base(message) { }
            public InvalidDatabaseException(string message, Exception inner) : base(message, inner) { }
            protected InvalidDatabaseException(
              SerializationInfo info,
              StreamingContext context)
                : base(info, context) { }
        }
}
