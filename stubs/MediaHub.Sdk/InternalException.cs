// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// InternalException: the base of the plug-ins' own exceptions (e.g. 010's MediaTransferException);
// a plain serializable exception.

using System;
using System.Runtime.Serialization;

namespace Elnolin.Sdk
{
    [Serializable]
    public class InternalException : Exception
    {
        public InternalException()
        {
        }

        public InternalException(string message)
            : base(message)
        {
        }

        public InternalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InternalException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
