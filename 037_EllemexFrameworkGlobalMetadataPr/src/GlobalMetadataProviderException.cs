using System;
using System.Runtime.Serialization;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Exception raised by the global metadata provider.
    /// </summary>
    [Serializable]
    public class GlobalMetadataProviderException : SmmException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalMetadataProviderException"/> class.
        /// </summary>
        public GlobalMetadataProviderException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalMetadataProviderException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public GlobalMetadataProviderException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalMetadataProviderException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public GlobalMetadataProviderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalMetadataProviderException"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected GlobalMetadataProviderException(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
        }
    }
}
