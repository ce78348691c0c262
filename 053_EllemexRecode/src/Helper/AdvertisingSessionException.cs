using System;
using System.Runtime.Serialization;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// This exception is thrown when the advertising service has a problem with session creation or
    /// retrieving from the advertising server. If there is no internet connection, no session id has been
    /// saved from any previous session or the advertising service isn't available
    /// </summary>
    [Serializable]
    public class AdvertisingSessionException : Exception
    {
        #region ctor

        public AdvertisingSessionException()
        {
        }

        public AdvertisingSessionException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure available as InnerException.
        /// </summary>
        public AdvertisingSessionException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Called by the runtime when a serialized instance is read back; without it, deserializing
        /// this exception fails because no matching constructor exists.
        /// </summary>
        protected AdvertisingSessionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
