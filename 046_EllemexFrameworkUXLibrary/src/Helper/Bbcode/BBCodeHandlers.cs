namespace Ellemex.Framework.UXLibrary.Helper.Bbcode {
    using System;
    using System.Windows.Documents;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Used whenever a tag has a single start and end tag and no content.
    /// </summary>
    public class SimpleHandler : ITagHandler {
        /// <summary>
        /// Gets or sets the handler.
        /// This represents the opening tag.
        /// </summary>
        /// <value>
        /// The handler.
        /// </value>
        protected StartTagHandler Handler { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleHandler"/> class.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public SimpleHandler(StartTagHandler handler) {
            Handler = handler;
        }

        /// <summary>
        /// Returns true if the current stream is compatible.
        /// </summary>
        /// <returns>true if the current stream is compatible.</returns>
        public bool CanHandle() {
            return Handler.CanHandle();
        }

        /// <summary>
        /// Handles the input.
        /// </summary>
        /// <returns>The resulting output.</returns>
        public Inline Handle() {
            // A simple tag has no end tag to match, so the consumed tag is not used.
            string consumedTag;
            var ret = Handler.Handle(out consumedTag);
            
            return ret;
        }

        /// <summary>
        /// Returns if the respective handler is a closing tag.
        /// </summary>
        /// <returns>If the respective handler is a closing tag.</returns>
        public bool IsClosing() {
            // A simple tag has no closing part, so this always answers false.
            return false;
        }

        /// <summary>
        /// Return all recognized tags, including start, end, and content.
        /// </summary>
        /// <returns>A list of all recognized tags.</returns>
        public virtual IEnumerable<string> ExclusiveTags() {
            return Handler.ExclusiveTags();
        }
    }

    /// <summary>
    /// Used whenever a tag has a single start and end tag and multiple tags in between.
    /// </summary>
    public class GenericHandler : ITagHandler {
        private IEnumerable<string> exclusiveTags;

        /// <summary>
        /// Gets or sets the <see cref="StartTagHandler"/>.
        /// This represents the opening tag.
        /// </summary>
        /// <value>The start handler.</value>
        protected StartTagHandler StartHandler { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ContentHandler"/>.
        /// This represents all tags in between.
        /// </summary>
        /// <value>The content handler.</value>
        protected ContentHandler ContentHandler { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="EndTagHandler"/>.
        /// This represents the closing tag.
        /// </summary>
        /// <value>The end handler.</value>
        protected EndTagHandler EndHandler { get; private set; }

        public GenericHandler(StartTagHandler startHandler, ContentHandler contentHandler, EndTagHandler endHandler) {
            StartHandler = startHandler;
            ContentHandler = contentHandler;
            EndHandler = endHandler;

            CalculateExclusiveTags();
        }

        // check that the start handler and end handler have the same exclusive tags
        private void CalculateExclusiveTags() {
            // Start and end must recognise the same tag names, in any order. Start {"url","a"}
            // with end {"a","url"} passes, while {"b"} with {"i"} throws. Duplicates count, so
            // {"b","b"} does not match {"b"}. Both tag sets are read once here, and the start
            // handler's set is kept for ExclusiveTags.
            exclusiveTags = StartHandler.ExclusiveTags();
            var closingTags = EndHandler.ExclusiveTags();

            if (!exclusiveTags.OrderBy(tag => tag).SequenceEqual(closingTags.OrderBy(tag => tag))) {
                throw new BbcodeException("incompatible start and end handlers");
            }
        }

        /// <summary>
        /// Returns true if the current stream is compatible.
        /// </summary>
        /// <returns>true if the current stream is compatible.</returns>
        public bool CanHandle() {
            return StartHandler.CanHandle();
        }

        /// <summary>
        /// Handles the input.
        /// </summary>
        /// <returns>The resulting output.</returns>
        public Inline Handle() {
            string consumedTag;
            var ret = StartHandler.Handle(out consumedTag);

            // Only a Span can hold child inlines. For any other Inline the content is not parsed,
            // but the end tag is still processed.
            var span = ret as Span;
            if (span != null) {
                // In HandlerWithMixedContent the start, content and end handlers all read the same
                // buffer, so they must run in this order: opening tag, content, closing tag.
                span.Inlines.AddRange(ContentHandler.ParseContent());
            }

            // we need the startHandler to build the end tag
            EndHandler.Handle(consumedTag);
            return ret;
        }

        /// <summary>
        /// Returns if the respective handler is a closing tag.
        /// </summary>
        /// <returns>If the respective handler is a closing tag.</returns>
        public bool IsClosing() {
            return EndHandler.IsClosing();
        }

        /// <summary>
        /// Return all recognized tags, including start, end, and content.
        /// </summary>
        /// <returns>A list of all recognized tags.</returns>
        public IEnumerable<string> ExclusiveTags() {
            return exclusiveTags;
        }
    }

    /// <summary>
    /// Handles the linebreak <br />-tag.
    /// </summary>
    public class LinebreakHandler : SimpleHandler {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinebreakHandler"/> class.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public LinebreakHandler(BbcodeBuffer inputStream) : base(new LinebreakStartHandler(inputStream)) { }
    }

    /// <summary>
    /// Basic handler for tags with mixedcontent.
    /// </summary>
    public abstract class HandlerWithMixedContent : GenericHandler {

        /// <summary>
        /// The end handler is built from the start handler's tags so that the pair can pass the
        /// check in GenericHandler. The content parser receives EndHandler.IsClosing as its stop
        /// test. That can only be wired after base construction, because the end handler does not
        /// exist before then.
        /// </summary>
        protected HandlerWithMixedContent(BbcodeBuffer inputStream, StartTagHandler startHandler)
            : base(
                startHandler,
                new MixedContentParser(inputStream),
                new SimpleEndTagHandler(inputStream, startHandler.ExclusiveTags())) {
            ((MixedContentParser)ContentHandler).Init(EndHandler.IsClosing);
        }
    }

    /// <summary>
    /// Provides bold formatting.
    /// </summary>
    public class BoldHandler : HandlerWithMixedContent {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoldHandler"/> class.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public BoldHandler(BbcodeBuffer inputStream) : base(inputStream, new BoldStartHandler(inputStream)) { }
    }

    /// <summary>
    /// Provides italic formatting.
    /// </summary>
    public class ItalicsHandler : HandlerWithMixedContent {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItalicsHandler"/> class.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public ItalicsHandler(BbcodeBuffer inputStream) : base(inputStream, new ItalicStartHandler(inputStream)) { }
    }

    /// <summary>
    /// Provides a clickable hyperlink.
    /// </summary>
    public class HrefHandler : HandlerWithMixedContent {
        /// <summary>
        /// Initializes a new instance of the <see cref="HrefHandler"/> class.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public HrefHandler(BbcodeBuffer inputStream) : base(inputStream, new HrefStartHandler(inputStream)) { }
    }

    /// <summary>
    /// Inline factory for <see cref="LinebreakHandler"/>.
    /// </summary>
    class LinebreakFactory : ITagHandlerFactory {

        /// <summary>
        /// Each call creates a new handler bound to the given buffer, and the factories keep no
        /// state between calls.
        /// </summary>
        public ITagHandler Create(BbcodeBuffer inputStream) {
            return new LinebreakHandler(inputStream);
        }
    }

    /// <summary>
    /// Inline factory for <see cref="BoldHandler"/>.
    /// </summary>
    class BoldFactory : ITagHandlerFactory {

        public ITagHandler Create(BbcodeBuffer inputStream) {
            return new BoldHandler(inputStream);
        }
    }

    /// <summary>
    /// Inline factory for <see cref="ItalicsHandler"/>.
    /// </summary>
    class ItalicsFactory : ITagHandlerFactory {

        public ITagHandler Create(BbcodeBuffer inputStream) {
            return new ItalicsHandler(inputStream);
        }
    }

    /// <summary>
    /// Inline factory for <see cref="HrefHandler"/>.
    /// </summary>
    class HttpLinkFactory : ITagHandlerFactory {

        public ITagHandler Create(BbcodeBuffer inputStream) {
            return new HrefHandler(inputStream);
        }
    }
}
