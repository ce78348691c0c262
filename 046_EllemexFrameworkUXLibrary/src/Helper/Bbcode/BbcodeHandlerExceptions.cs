namespace Ellemex.Framework.UXLibrary.Helper.Bbcode {
    using System;
    using System.Collections.Generic;
    using System.Security.Permissions;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a failure of the Bbcode parser.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class BbcodeException : Toolkit.FrameworkException {
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeException"/> class.
        /// </summary>
        public BbcodeException() {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeException"/> class.
        /// </summary>
        /// <param name="why">The why.</param>
        public BbcodeException(string why) : base(why) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeException"/> class.
        /// </summary>
        /// <param name="why">The why.</param>
        /// <param name="inner">The inner.</param>
        public BbcodeException(string why, Exception inner) : base(why, inner) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected BbcodeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Indicates an ambiguous data stream.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class BbcodeMultipleHandlersException : BbcodeException {
        /// <summary>
        /// The handlers that all claimed the same input. It stays null when the exception is built
        /// through the parameterless or message-only constructors.
        /// </summary>
        private readonly IEnumerable<ITagHandler> handlers;
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeMultipleHandlersException"/> class.
        /// </summary>
        public BbcodeMultipleHandlersException() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeMultipleHandlersException"/> class.
        /// </summary>
        /// <param name="handlers">The handlers.</param>
        public BbcodeMultipleHandlersException(IEnumerable<ITagHandler> handlers) : base("multiple handlers want to process the stream") {
            // The reference is stored as given and not copied, so a lazy sequence is evaluated
            // only when it is read or serialized.
            this.handlers = handlers;
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   The <paramref name="info"/> parameter is a null reference (Nothing in Visual Basic).
        /// </exception>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter"/>
        ///</PermissionSet>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);

            if (info == null) {
                throw new ArgumentException("empty serialization info", "info");
            }

            // The key "handlers" must match the one read in the deserializing constructor, or the
            // handlers are lost on a round trip.
            info.AddValue("handlers", handlers);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeMultipleHandlersException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected BbcodeMultipleHandlersException(SerializationInfo info, StreamingContext context) :
            base(info, context) {
            // Reads back the value that GetObjectData wrote under "handlers". The as cast leaves
            // handlers null instead of throwing when the stored value is not an IEnumerable of
            // ITagHandler.
            handlers = info.GetValue("handlers", typeof(IEnumerable<ITagHandler>)) as IEnumerable<ITagHandler>;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeMultipleHandlersException"/> class.
        /// </summary>
        /// <param name="dummy">The dummy.</param>
        public BbcodeMultipleHandlersException(string dummy) : base(dummy) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="BbcodeMultipleHandlersException"/> class.
        /// </summary>
        /// <param name="dummy">The dummy.</param>
        /// <param name="e">The e.</param>
        public BbcodeMultipleHandlersException(string dummy, Exception e) : base(dummy, e) { }
    }
}
