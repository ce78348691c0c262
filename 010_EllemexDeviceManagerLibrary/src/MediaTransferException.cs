/*
 * Serializable exception that carries a MediaTransferErrorCode. The code is saved and restored
 * under the "ErrorCode" key, alongside the base exception's data.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Ellemex.DeviceManagerLibrary
{
    [Serializable]
    public class MediaTransferException : Elnolin.Sdk.InternalException
    {
        public MediaTransferException()
        {
        }

        public MediaTransferException(string message)
            : base(message)
        {
        }

        public MediaTransferException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Reads ErrorCode under the same key GetObjectData writes, so the two key strings must
        /// stay identical.
        /// </summary>
        protected MediaTransferException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ErrorCode = (MediaTransferErrorCode)info.GetValue("ErrorCode", typeof(MediaTransferErrorCode));
        }

        /// <summary>
        /// Left at the enum's default value unless a caller assigns it after construction.
        /// </summary>
        public MediaTransferErrorCode ErrorCode { get; set; }
        
        /// <summary>
        /// Adds ErrorCode after the base class has written its own fields.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            
            if (info == null) throw new ArgumentNullException("info");
            info.AddValue("ErrorCode", ErrorCode);
        }
    }

}
