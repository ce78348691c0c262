/*
 * Base for handlers that recognize one or more start tags in a shared BbcodeBuffer and turn each
 * into a WPF Inline. A caller checks CanHandle first and then calls Handle. Handle skips the tag
 * name, lets the subclass read parameters, skips the rest of the tag and asks the subclass for the
 * Inline. SimpleStartTagHandler covers tags that take no parameters.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode {
    public abstract class StartTagHandler {
        protected IEnumerable<string> Tags { get; private set; }
        protected BbcodeBuffer InputStream { get; private set; }

        protected StartTagHandler(BbcodeBuffer inputStream, params string[] tags) {
            Tags = tags;
            InputStream = inputStream;
        }

        public bool CanHandle() {
            return InputStream.StartsWithTag(Tags);
        }

        /// <summary>
        /// The order matters: ReadParameters runs after the name is skipped and before
        /// SkipTagPostfix, so subclasses read from the buffer just past the tag name. The out value
        /// is the name that SkipTagName matched.
        /// </summary>
        public Inline Handle(out string tag) {
            tag = InputStream.SkipTagName(Tags);
            ReadParameters();
            InputStream.SkipTagPostfix();
            return CreateInline();
        }

        /// <summary>
        /// Tags, die durch diesen Handler exklusiv gematcht sind. Standardmäßig gleich => <see cref="Tags"/>; Denkbar, wenn einzelne Tags unterschiedliche Bilder darstellen.
        /// </summary>
        public virtual IEnumerable<string> ExclusiveTags() {
            return Tags;
        }

        protected abstract void ReadParameters();
        protected abstract Inline CreateInline();
    }

    public abstract class SimpleStartTagHandler : StartTagHandler {
        protected SimpleStartTagHandler(BbcodeBuffer inputStream, params string[] tags)
            : base(inputStream, tags) {
        }

        /// <summary>
        /// Reads nothing, so Handle goes straight from the tag name to SkipTagPostfix.
        /// </summary>
        protected override void ReadParameters() {
        }
    }
}
