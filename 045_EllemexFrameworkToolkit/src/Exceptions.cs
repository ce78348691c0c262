/*
 * Declares the toolkit's exception types, each with the usual constructor set, including the
 * protected constructor that serialization needs.
 */
using System;
using System.Runtime.Serialization;

namespace Ellemex.Framework.Toolkit
{
    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FrameworkException : Exception
    {
        public FrameworkException() { }
        public FrameworkException(string message) : base(message) { }
        public FrameworkException(string message, Exception inner) : base(message, inner) { }

        protected FrameworkException(SerializationInfo info,
                                    StreamingContext context)
            : base(info, context) { }
    }


    /// <summary>
    /// Derives from FrameworkException, so handlers written for FrameworkException, such as the one
    /// in the CommonLocations constructor, also catch it.
    /// </summary>
    [Serializable]
    public class ImmediateExitException : FrameworkException
    {
        public ImmediateExitException() { }
        public ImmediateExitException(string message) : base(message) { }
        public ImmediateExitException(string message, Exception inner) : base(message, inner) { }

        protected ImmediateExitException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Leads to immediate closing of the application
    /// </summary>
    [Serializable]
    public class FatalFrameworkException : Exception
    {
        /// <summary>
        /// This type derives from Exception directly, so catch blocks for FrameworkException do not
        /// stop it.
        /// </summary>
        public FatalFrameworkException() { }
        public FatalFrameworkException(string message) : base(message) { }
        public FatalFrameworkException(string message, Exception inner) : base(message, inner) { }

        protected FatalFrameworkException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
