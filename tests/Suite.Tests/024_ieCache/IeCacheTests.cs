using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Suite.Tests.P024
{
    public class IeCacheTests
    {
        // Linux has no wininet.dll: Main must still print its header and return normally.
        [Fact]
        public void MainPrintsHeaderAndEnds()
        {
            var main = Assembly.Load("ieCache").EntryPoint;
            var output = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try { main.Invoke(null, new object[] { new string[0] }); }
            finally { Console.SetOut(previous); }
            Assert.Equal("IECacheEntries", output.ToString().Trim());
        }
    }
}
