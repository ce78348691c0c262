namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// The user's known folders (music and video libraries).
    /// </summary>
    public static class KnownFolderWrapper
    {
        /// <summary>
        /// The path of the known folder; false when the system has none.
        /// </summary>
        public static bool GetKnownFolder(NativeMethods.KnownFolder folder, out string path)
        {
            return NativeMethods.GetKnownFolderPath(folder, out path);
        }
    }
}
