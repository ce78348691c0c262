/*
 * Checks CommandLine.Parse. Tokens starting with "/" or "-" followed by a name become switches in
 * a case-insensitive map, and a bare switch gets "True". Every other token is kept, in order, as a
 * positional argument.
 */
using System.Linq;
using EvdaZa;
using Xunit;

namespace Suite.Tests.P034
{
    public class CommandLineTests
    {
        [Fact]
        public void ParsesSwitchesAndPositionalArguments()
        {
            var cmd = CommandLine.Parse(new[] { "/Modal", "-Selected=Music", "song.mp3", "/Selected=Photo", "/Title=", "x y" });

            Assert.Equal("True", cmd.Switches["modal"]);      // bare switch, name case-insensitive
            Assert.Equal("Photo", cmd.Switches["SELECTED"]);  // last occurrence wins
            Assert.Equal("", cmd.Switches["Title"]);
            Assert.Equal(new[] { "song.mp3", "x y" }, cmd.Arguments.ToArray());
        }

        [Fact]
        public void KeepsUnknownSwitchesAndTreatsMalformedOnesAsArguments()
        {
            // "--double" and "/" do not match as switches, so both stay among the positional
            // arguments in their original order.
            var cmd = CommandLine.Parse(new[] { "/NoSuchSwitch=1", "--double", "/", "-a.b" });

            Assert.Equal("1", cmd.Switches["NoSuchSwitch"]);
            Assert.Equal("True", cmd.Switches["a"]);          // pattern is not anchored at the end: ".b" is dropped
            Assert.Equal(2, cmd.Switches.Count);
            Assert.Equal(new[] { "--double", "/" }, cmd.Arguments.ToArray());
        }
    }
}
