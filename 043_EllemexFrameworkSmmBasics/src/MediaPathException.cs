/*
 * Exception thrown when a media path can't be built or changed. It has the usual constructors,
 * including the serialization one, which passes SerializationInfo on to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Ellemex.Framework.SmmBasics
{
    [Serializable]
    public class MediaPathException : SmmException
    {
        public MediaPathException()
        {
        }
        public MediaPathException(String msg)
            : base(msg)
        {
        }
        public MediaPathException(String msg, Exception ex)
            : base(msg, ex)
        {
        }
        protected MediaPathException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
