using Ellemex.Framework.UXLibrary.Helper.Bbcode;
using Xunit;

namespace Suite.Tests.P046
{
    // The parser's handlers build WPF Inlines (no PresentationFramework under Mono), so these
    // tests drive its WPF-free layer: the buffer calls the handlers make, in their order, and
    // the closing-tag handler that GenericHandler.Handle ends with.
    public class BbcodeTests
    {
        static readonly string[] Bold = { "B", "BOLD", "STRONG" };

        [Fact]
        public void TaggedText_SplitsIntoRunsAndTags()
        {
            var buf = new BbcodeBuffer("Say [BOLD]hi[/BOLD] [HREF HREF=http://x/]go[/HREF]!");
            Assert.Equal("Say ", buf.SnapOffTillTagStart());
            Assert.Equal("BOLD", buf.SkipTagName(Bold));
            buf.SkipTagPostfix();
            Assert.Equal("hi", buf.SnapOffTillTagStart());
            var end = new SimpleEndTagHandler(buf, Bold);
            Assert.True(end.IsClosing());
            end.Handle("BOLD");
            Assert.Equal(" ", buf.SnapOffTillTagStart());
            Assert.Equal("HREF", buf.SkipTagName(new[] { "HREF" }));
            Assert.Equal("HREF=http://x/", buf.SnapOffTillTagPostfix());
            buf.SkipTagPostfix();
            Assert.Equal("go", buf.SnapOffTillTagStart());
            new SimpleEndTagHandler(buf, new[] { "HREF" }).Handle("HREF");
            Assert.Equal("!", buf.SnapOffTillTagStart());
            Assert.True(buf.Eos());
        }

        [Fact]
        public void UnclosedOrMismatchedTag_Throws_UnknownTagStaysText()
        {
            var buf = new BbcodeBuffer("[B]hi");
            buf.SkipTagName(Bold);
            buf.SkipTagPostfix();
            Assert.Equal("hi", buf.SnapOffTillTagStart());
            var end = new SimpleEndTagHandler(buf, Bold);
            Assert.False(end.IsClosing());
            Assert.Equal("[/B] expected", Assert.Throws<BbcodeException>(() => end.Handle("B")).Message);
            Assert.Throws<BbcodeException>(() => new SimpleEndTagHandler(new BbcodeBuffer("[/I]"), Bold).Handle("I"));

            // "[B" must not match "[BOLDER]"; an unknown tag is snapped off as raw text.
            var unknown = new BbcodeBuffer("[BOLDER]x");
            Assert.False(unknown.StartsWithTag(Bold));
            Assert.Equal("[BOLDER]", unknown.SnapOffTagTextRaw());
            Assert.Equal("x", unknown.SnapOffTillTagStart());
        }
    }
}
