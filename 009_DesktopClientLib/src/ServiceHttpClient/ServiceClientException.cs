/*
 * An exception type whose internal constructors pass a message, inner exception or serialized
 * state straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DesktopClientLib.ServiceHttpClient
{
    [Serializable]
    public class ServiceClientException : Exception
    {
        internal ServiceClientException() { }

        internal ServiceClientException(string message) 
            : base (message) { }

        internal ServiceClientException(string message, Exception innnerException)
            : base(message, innnerException) { }

        /// <summary>
        /// Binary deserialization calls this constructor to rebuild the exception, as the
        /// Serializable attribute requires.
        /// </summary>
        internal ServiceClientException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
