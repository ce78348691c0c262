/*
 * Holds fixed string names as constants, from the root name DownloadConfigFile down to per-segment
 * position names, so other code can refer to each name through one shared member.
 */
using System;

namespace NetworkFileTransferLibrary.Helper
{
    /// <summary>
    /// Because each value is const, it is copied into calling code at compile time, so changing one
    /// here reaches other assemblies only after they are rebuilt.
    /// </summary>
    static class XmlTags
    {
        public const string RootTag = "DownloadConfigFile";
        public const string VersionTag = "Version";
        public const string TaskTag = "Tag";

        public const string TaskIdTag = "TaskId";

        public const string LocalPathTag = "LocalPath";

        public const string ServerPathTag = "ServerPath";

        public const string CookieTag = "Cookie";

        public const string UsernameTag = "Username";

        public const string PasswordTag = "Password";

        public const string DescriptionTag = "Description";

        public const string TitleTag = "Title";

        public const string ProtocolTag = "Protocol";

        /// <summary>
        /// The member name differs from its value, which ends in Path, so search by the value when
        /// tracing where this text appears.
        /// </summary>
        public const string TargetFileNameTag = "TargetFileNamePath";
        public const string TargetFileDirectoryTag = "TargetFileDirectoryPath";

        public const string TempFilePathTag = "TempFilePath";

        public const string TaskStateTag = "State";

        public const string ContentSizeTag = "ContentSize";

        public const string DownloadedSizeTag = "DownloadedSize";

        public const string ConsumedTimeTag = "ConsumedTime";

        /// <summary>
        /// These six names cover segment data: a container, a count, a single segment and three
        /// positions within it.
        /// </summary>
        public const string SegmentsTag = "Segments";
        public const string SegmentCountTag = "SegmentCount";
        public const string SegmentTag = "Segment";
        public const string StartPositionTag = "StartPosition";
        public const string EndPositionTag = "EndPosition";
        public const string DownloadingPositionTag = "DownloadingPosition";
    }
}
