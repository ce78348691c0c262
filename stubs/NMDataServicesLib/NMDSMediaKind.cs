// Stand-in for the native NMDataServices component's COM interop: the kind of media a local file holds
// ("Video", "Music", "Picture" or "Unspecified"). The native component tells it from the file's content;
// nothing is decoded here, so the kind is the one the suite itself gives the file's extension
// (FileExtensions.GuessMediaKindByExtension of Ellemex.Framework.SmmBasics, which is built on this library
// and is therefore found when the program runs). Without that library no kind is known.
using System;
using System.Reflection;

namespace NMDataServicesLib
{
    internal static class NMDSMediaKind
    {
        internal const string Video = "Video";
        internal const string Music = "Music";

        private static readonly MethodInfo GuessByExtension = FindGuessByExtension();

        internal static string Of(string path)
        {
            return GuessByExtension == null ? "Unspecified" : GuessByExtension.Invoke(null, new object[] { path }).ToString();
        }

        private static MethodInfo FindGuessByExtension()
        {
            Type fileExtensions = Type.GetType("Ellemex.Framework.SmmBasics.FileExtensions, Ellemex.Framework.SmmBasics", false);
            return fileExtensions == null ? null : fileExtensions.GetMethod("GuessMediaKindByExtension", new[] { typeof(string) });
        }
    }
}
