/*
 * Tests the helper's argument processor and its communicator, which sends picked items to a host
 * over a named pipe. Process builds a processor through its non-public constructor and feeds it
 * raw arguments, and the tests then read its properties. The pipe test reaches the shared
 * Communicator.Instance by reflection. It points that instance's output writer at a pipe for two
 * calls and reads back what the host end receives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using MiniHub.Helper;
using Xunit;

namespace Suite.Tests.P031
{
    public class MiniHubTests
    {
        /// <summary>
        /// Activator needs nonPublic set to true because the processor's parameterless constructor
        /// is not public, and each call gives a fresh processor.
        /// </summary>
        static ArgumentProcessor Process(params string[] args)
        {
            var processor = (ArgumentProcessor)Activator.CreateInstance(typeof(ArgumentProcessor), true);
            processor.Process(args);
            return processor;
        }

        [Fact]
        public void CommandLineSetsTabsDefaultTabSelectionAndPipes()
        {
            // Two browsing switches with valid bools leave only those two tabs supported. The
            // unknown switch and the loose argument do not make parsing fail.
            var p = Process("/ImageBrowsing=true", "/MusicBrowsing=True", "/Selected=MusicBrowsing", "/SingleSelection",
                            "/InPipe=hostIn", "/OutPipe=hostOut", "/WindowHandle=0x1A2B", "/Unknown=1", "loose");
            Assert.True(p.IsImageBrowsingSupported && p.IsMusicBrowsingSupported);
            Assert.False(p.IsVideoBrowsingSupported || p.IsMovieBrowsingSupported);
            Assert.Equal("MusicBrowsing", p.DefaultTab);
            Assert.True(p.SingleSelection);
            Assert.False(p.Modal);
            Assert.Equal("hostIn", p.InPipeName);
            Assert.Equal("hostOut", p.OutPipeName);
            // Hex with a lower-case "0x" prefix is parsed, so 0x1A2B becomes the handle 6699.
            Assert.Equal((IntPtr)0x1A2B, p.HostWindowHandle);
        }

        [Fact]
        public void BrowsingSwitchesNarrowOnlyWithAValidBool()
        {
            // "yes" is not a bool, so the image switch narrows nothing and all four tabs stay
            // supported. The upper-case "0X" prefix leaves the handle at zero.
            var none = Process("/ImageBrowsing=yes", "/WindowHandle=0X1A2B");
            Assert.True(none.IsImageBrowsingSupported && none.IsVideoBrowsingSupported && none.IsMusicBrowsingSupported && none.IsMovieBrowsingSupported);
            Assert.Equal(IntPtr.Zero, none.HostWindowHandle);
        }

        [Fact]
        public void PickedItemsReachTheHostAsAddFilesThenAddKeys()
        {
            var type = typeof(ArgumentProcessor).Assembly.GetType("MiniHub.Helper.Communicator");
            var communicator = type.GetProperty("Instance").GetValue(null, null);
            string name = "minihub-test-" + Guid.NewGuid().ToString("N");
            using (var host = new NamedPipeServerStream(name, PipeDirection.In))
            using (var pipe = new NamedPipeClientStream(".", name, PipeDirection.Out))
            {
                // The client connects to the already created server end before the server waits,
                // so both calls run on this one thread.
                pipe.Connect(5000);
                host.WaitForConnection();
                type.GetProperty("OutputWriter").GetSetMethod(true).Invoke(communicator, new object[] { new BinaryWriter(pipe, Encoding.Unicode) });
                try
                {
                    type.GetMethod("AddFilesCommand").Invoke(communicator, new object[] { new List<string> { @"C:\Pictures\a.jpg", @"C:\Music\b.mp3" } });
                    type.GetMethod("AddKeysCommand").Invoke(communicator, new object[] { new List<string> { "17", "42" } });
                }
                finally
                {
                    // Instance is shared, so its writer is reset even when a call throws.
                    // Otherwise later users would write to this pipe after it is disposed.
                    type.GetProperty("OutputWriter").GetSetMethod(true).Invoke(communicator, new object[] { null });
                }

                var reader = new BinaryReader(host, Encoding.Unicode);
                // Each command arrives as two length-prefixed UTF-16 strings: its name, then its
                // items joined with '|'.
                Assert.Equal(new[] { "AddFiles", @"C:\Pictures\a.jpg|C:\Music\b.mp3", "AddKeys", "17|42" },
                             new[] { reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString() });
            }
        }
    }
}
