using System.Collections.Generic;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode {
    /// <summary>
    /// Base for handlers of closing tags, the counterpart of <see cref="StartTagHandler"/>:
    /// IsClosing checks the buffer and Handle consumes the closing tag of the given start tag.
    /// </summary>
    public abstract class EndTagHandler {
        protected IEnumerable<string> Tags { get; private set; }
        protected BbcodeBuffer InputStream { get; private set; }

        protected EndTagHandler(BbcodeBuffer inputStream, IEnumerable<string> tags) {
            Tags = tags;
            InputStream = inputStream;
        }

        /// <summary>
        /// Consumes the closing tag that belongs to <paramref name="tag"/>, the name the start
        /// handler consumed.
        /// </summary>
        public abstract void Handle(string tag);

        /// <summary>
        /// True when the buffer starts with one of this handler's closing tags.
        /// </summary>
        public abstract bool IsClosing();

        /// <summary>
        /// Must equal the start handler's tags; GenericHandler checks this.
        /// </summary>
        public virtual IEnumerable<string> ExclusiveTags() {
            return Tags;
        }
    }
}
