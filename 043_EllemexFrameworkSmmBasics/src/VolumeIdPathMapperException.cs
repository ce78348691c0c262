/*
 * Raised for volume-to-path mapping failures, for example by GetPathToVolFromUri when a non-local
 * Uri has under two segments.
 */
using System;
using System.Runtime.Serialization;

namespace Ellemex.Framework.SmmBasics
{
    [Serializable]
    public class VolumeIdPathMapperException : SmmException
    {
        public VolumeIdPathMapperException()
        {
        }
        public VolumeIdPathMapperException(String msg)
            : base(msg)
        {
        }

        public VolumeIdPathMapperException(String msg, Exception ex)
            : base(msg, ex)
        {
        }

        /// <summary>
        /// Paired with [Serializable] so the runtime can rebuild the exception on deserialization.
        /// </summary>
        protected VolumeIdPathMapperException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
