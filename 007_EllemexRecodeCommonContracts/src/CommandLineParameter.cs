namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Command line parameter names.
    /// </summary>
    public static class CommandLineParameter
    {
        /// <summary>
        /// Enables logging.
        /// </summary>
        public static readonly string LogParameter = "/log";

        /// <summary>
        /// Imports a media list file.
        /// </summary>
        public static readonly string KwikImportFileParameter = "/importmedialist";
    }

    /// <summary>
    /// Tag and attribute names of the imported media list.
    /// </summary>
    public static class KwikXML
    {
        /// <summary>
        /// Root tag.
        /// </summary>
        public static readonly string RecodeFilesTag = "RecodeFiles";

        /// <summary>
        /// Files tag.
        /// </summary>
        public static readonly string FilesTag = "Files";

        /// <summary>
        /// File tag.
        /// </summary>
        public static readonly string FileTag = "File";

        /// <summary>
        /// Path attribute.
        /// </summary>
        public static readonly string PathAttribute = "Path";
    }
}
