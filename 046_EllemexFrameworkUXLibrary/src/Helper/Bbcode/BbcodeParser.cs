using System.Collections.Generic;
using System.Windows.Documents;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
    /// <summary>
    /// Implementation of recursive descent top-down parser for Bbcode markup.
    /// </summary>
    /// <description>
    /// This is a simple recursive-descent Bbcode parser that is sufficient
    /// to suit the purposes of this application.
    /// </description>
    public class BbcodeParser
    {
        /// <summary>
        /// Each parse owns a fresh buffer, so calls share no position state.
        /// </summary>
        private BbcodeParser(string input)
        {
            inputStream = new BbcodeBuffer(input);
        }

        private BbcodeBuffer inputStream;

        private IEnumerable<Inline> Parse()
        {
            var parser = new MixedContentParser(inputStream);
            return parser.ParseContent();
        }

        /// <summary>
        /// Entry point: one parser instance per input string.
        /// </summary>
        public static IEnumerable<Inline> Parse(string input)
        {
            var instance = new BbcodeParser(input);
            return instance.Parse();
        }
    }
}
