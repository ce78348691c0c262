using Ellemex.Framework.UXLibrary.Helper.Bbcode;

namespace Ellemex.Framework.Wpf.UI
{
    internal delegate void WeblinkAsyncOpen(int id);

    /// <summary>
    /// This tag link to a Ellemex product website.
    /// </summary>
    /// <remarks>
    /// This tag has the syntax &lt;<code>[WEBLINK=ID]...[/WEBLINK]</code>&gt; and will
    /// be parsed by a WeblinkFactory instance.
    /// </remarks>
    /// <example>
    /// The Bbcode '&lt;<code>[WEBLINK=ID]Ellemex Site[/WEBLINK]</code>&gt;' results in the output 'Ellemex Site'
    /// with a link attached to it. Activating the link opens the website with the number ID.
    /// </example>
    internal class WeblinkBbcodeHandler : HandlerWithMixedContent
    {
        public WeblinkBbcodeHandler(BbcodeBuffer inputStream, WeblinkAsyncOpen open) : base(inputStream, new WeblinkStartHandler(inputStream, open))
        {
        }
    }

    internal class WeblinkStartHandler : AbstractLinkStartHandler
    {
        public WeblinkStartHandler(BbcodeBuffer inputStream, WeblinkAsyncOpen open)
            : base(inputStream, new string[] { "WEBLINK" }, "ID")
        {
            this.open = open;
        }

        protected override void OnRequestNavigate()
        {
            int number;
            // A missing or non-integer ID raises a BbcodeException at navigation time, not when
            // the text is parsed.
            if (!int.TryParse(GetArg("ID", true), out number))
            {
                throw new BbcodeException("Weblink ID must be an integer");
            }

            open(number);
        }
        private WeblinkAsyncOpen open;
    }

    internal class WeblinkFactory : ITagHandlerFactory
    {
        public WeblinkFactory(WeblinkAsyncOpen open)
        {
            this.open = open;
        }

        /// <summary>
        /// A new handler is created for each tag occurrence, all sharing the same open delegate.
        /// </summary>
        public ITagHandler Create(BbcodeBuffer inputStream)
        {
            return new WeblinkBbcodeHandler(inputStream, open);
        }
        private WeblinkAsyncOpen open;
    }
}
