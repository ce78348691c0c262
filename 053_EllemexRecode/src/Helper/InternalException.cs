using System;
using System.Runtime.Serialization;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// The serialization constructor lets the exception cross serialization boundaries.
    /// </summary>
    [Serializable()]
    public class InternalException : System.Exception
    {
        public InternalException() : base() { }
        /// <summary>
        ///  Calls the base constructor with the given message
        /// </summary>
        public InternalException(string message) : base(message) { }
        /// <summary>
        /// Constructs the exception with a message and an inner exception
        /// </summary>
        public InternalException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Constructs the exception with serialization information
        /// </summary>
        protected InternalException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

}
