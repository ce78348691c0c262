/*
 * Defines the skin exception hierarchy: a serializable base deriving from FrameworkException, a
 * HardSkinException subtype, and a wrapper for exceptions thrown by a skin change handler. Because
 * both subtypes inherit the base, catching SkinExceptionBase handles either of them.
 */
using System;
using System.Runtime.Serialization;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Skins {

    [Serializable]
    public class SkinExceptionBase : FrameworkException {
        public SkinExceptionBase ()
        {
        }

        public SkinExceptionBase (string message) :
            base (message)
        {
        }

        public SkinExceptionBase (string message, Exception inner) :
            base (message, inner)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data when it crosses a serialization boundary.
        /// </summary>
        protected SkinExceptionBase (SerializationInfo info, StreamingContext context)
            : base (info, context)
        {
        }
    }

    [Serializable]
    public class HardSkinException : SkinExceptionBase {
        public HardSkinException ()
        {
        }

        public HardSkinException (string message) :
            base (message)
        {
        }

        public HardSkinException (string message, Exception inner) :
            base (message, inner)
        {
        }
    }

    [Serializable]
    public class SkinChangeHandlerException : SkinExceptionBase {
        /// <summary>
        /// The message is fixed, and the handler's own exception is kept as InnerException.
        /// </summary>
        public SkinChangeHandlerException (Exception inner) :
            base ("Change handler threw.", inner)
        {
        }
    }
}
