namespace Elnolin.Plugins.DiscCopy.Resources
{
    /// <summary>
    /// Keys used to look up localized strings. The summaries show the English text, and each
    /// constant's value is the same as its name.
    /// </summary>
    internal static class StringId
    {
        #region IDS_DISCCOPYPLUGIN_TITLE

        /// <summary>
        ///  Copy Disc 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_TITLE = "IDS_DISCCOPYPLUGIN_TITLE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_COPY_DISC

        /// <summary>
        ///  Copy disc... 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_COPY_DISC = "IDS_DISCCOPYPLUGIN_COPY_DISC";

        #endregion

        #region IDS_DISCCOPYPLUGIN_SOURCE_DRIVE

        /// <summary>
        ///  Source drive: 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_SOURCE_DRIVE = "IDS_DISCCOPYPLUGIN_SOURCE_DRIVE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_TARGET_DRIVE

        /// <summary>
        ///  Target drive: 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_TARGET_DRIVE = "IDS_DISCCOPYPLUGIN_TARGET_DRIVE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_DISC_NAME

        /// <summary>
        ///  Disc name: 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_DISC_NAME = "IDS_DISCCOPYPLUGIN_DISC_NAME";

        #endregion

        #region IDS_DISCCOPYPLUGIN_INSERT_DISC

        /// <summary>
        ///  Please insert your source and target disc 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_INSERT_DISC = "IDS_DISCCOPYPLUGIN_INSERT_DISC";

        #endregion

        #region IDS_DISCCOPYPLUGIN_INSERT_SOURCE_DISC

        /// <summary>
        ///  Waiting for source disc. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_INSERT_SOURCE_DISC = "IDS_DISCCOPYPLUGIN_INSERT_SOURCE_DISC";

        #endregion

        #region IDS_DISCCOPYPLUGIN_INSERT_TARGET_DISC

        /// <summary>
        ///  Waiting for target disc. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_INSERT_TARGET_DISC = "IDS_DISCCOPYPLUGIN_INSERT_TARGET_DISC";

        #endregion

        #region IDS_DISCCOPYPLUGIN_START_DISC

        /// <summary>
        ///  Start Disc Copy 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_START_DISC = "IDS_DISCCOPYPLUGIN_START_DISC";

        #endregion

        #region IDS_DISCCOPYPLUGIN_NO_DRIVES

        /// <summary>
        ///  No recorder found. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_NO_DRIVES = "IDS_DISCCOPYPLUGIN_NO_DRIVES";

        #endregion

        #region IDS_DISCCOPYPLUGIN_COPY_SUCCESSFUL

        /// <summary>
        ///  Disc has been copied successfully. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_COPY_SUCCESSFUL = "IDS_DISCCOPYPLUGIN_COPY_SUCCESSFUL";

        #endregion

        #region IDS_DISCCOPYPLUGIN_COPY_NOT_SUCCESSFUL

        /// <summary>
        ///  Copy disc terminated with error(s). 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_COPY_NOT_SUCCESSFUL = "IDS_DISCCOPYPLUGIN_COPY_NOT_SUCCESSFUL";

        #endregion

        #region IDS_DISCCOPYPLUGIN_BURN_USER_ABORT

        /// <summary>
        ///  The operation was aborted. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_BURN_USER_ABORT = "IDS_DISCCOPYPLUGIN_BURN_USER_ABORT";

        #endregion

        #region IDS_DISCCOPYPLUGIN_COPY_USER_ABORT

        /// <summary>
        ///  The copy was aborted. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_COPY_USER_ABORT = "IDS_DISCCOPYPLUGIN_COPY_USER_ABORT";

        #endregion

        #region IDS_DISCCOPYPLUGIN_LOOKING_FOR_ADVANCED_COPY_FEATURES

        /// <summary>
        ///   Looking for more disc copy functions? 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_LOOKING_FOR_ADVANCED_COPY_FEATURES = "IDS_DISCCOPYPLUGIN_LOOKING_FOR_ADVANCED_COPY_FEATURES";

        #endregion

        #region IDS_DISCCOPYPLUGIN_WAITING_FOR_TARGET_DISC

        /// <summary>
        ///  Waiting for target disc... 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_WAITING_FOR_TARGET_DISC = "IDS_DISCCOPYPLUGIN_WAITING_FOR_TARGET_DISC";

        #endregion

        #region IDS_DISCCOPYPLUGIN_NUMBER_OF_COPIES

        /// <summary>
        ///  Number of copies: 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_NUMBER_OF_COPIES = "IDS_DISCCOPYPLUGIN_NUMBER_OF_COPIES";

        #endregion

        #region IDS_DISCCOPYPLUGIN_STARTPAGE_TASK

        /// <summary>
        ///  Copy  
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_STARTPAGE_TASK = "IDS_DISCCOPYPLUGIN_STARTPAGE_TASK";

        #endregion

        #region IDS_DISCCOPYPLUGIN_STARTPAGE_TASK_TOOLTIP

        /// <summary>
        ///  Copies optical discs  
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_STARTPAGE_TASK_TOOLTIP = "IDS_DISCCOPYPLUGIN_STARTPAGE_TASK_TOOLTIP";

        #endregion

        #region IDS_DISCCOPYPLUGIN_CANCEL_BURN_CAPTION

        /// <summary>
        ///  Canceling copy process... 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_CANCEL_BURN_CAPTION = "IDS_DISCCOPYPLUGIN_CANCEL_BURN_CAPTION";

        #endregion

        #region IDS_DISCCOPYPLUGIN_CANCEL_READ_CAPTION

        /// <summary>
        ///  Canceling read process... 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_CANCEL_READ_CAPTION = "IDS_DISCCOPYPLUGIN_CANCEL_READ_CAPTION";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ABORT_WARNING

        /// <summary>
        ///  Do you want to abort the copy process?
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ABORT_WARNING = "IDS_DISCCOPYPLUGIN_ABORT_WARNING";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ABORT_READ_WARNING

        /// <summary>
        ///  Do you want to abort the read process? 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ABORT_READ_WARNING = "IDS_DISCCOPYPLUGIN_ABORT_READ_WARNING";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_READABLE_OR_COPY_PROTECTED

        /// <summary>
        ///  The disc could not be read. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_READABLE_OR_COPY_PROTECTED = "IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_READABLE_OR_COPY_PROTECTED";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ERROR_DISC_EMPTY_SOURCE

        /// <summary>
        ///  The disc is empty. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ERROR_DISC_EMPTY_SOURCE = "IDS_DISCCOPYPLUGIN_ERROR_DISC_EMPTY_SOURCE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE

        /// <summary>
        ///  The media is not supported for this copy operation. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE = "IDS_DISCCOPYPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ERROR_NOT_ENOUGH_SPACE_FOR_TEMP_IMAGE

        /// <summary>
        ///  Insufficient space for temporary image file. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ERROR_NOT_ENOUGH_SPACE_FOR_TEMP_IMAGE = "IDS_DISCCOPYPLUGIN_ERROR_NOT_ENOUGH_SPACE_FOR_TEMP_IMAGE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_WRITABLE

        /// <summary>
        ///  The target disc is not writable. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_WRITABLE = "IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_WRITABLE";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ERROR_DISC_LOWER_CAPACITY

        /// <summary>
        ///  The target disc has a smaller capacity than the source disc. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ERROR_DISC_LOWER_CAPACITY = "IDS_DISCCOPYPLUGIN_ERROR_DISC_LOWER_CAPACITY";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_1

        /// <summary>
        ///  Manages your entire record - not only film titles and their properties, but all personal data (DVD, Bluray, box sets, books etc). 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_1 = "IDS_DISCCOPYPLUGIN_ADVERTISING_1";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_2

        /// <summary>
        ///  Performance optimizations of disc copies to reduce burn time. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_2 = "IDS_DISCCOPYPLUGIN_ADVERTISING_2";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_3

        /// <summary>
        ///  Ultra fast copy for CD-ROM and DVD-ROM. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_3 = "IDS_DISCCOPYPLUGIN_ADVERTISING_3";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_4

        /// <summary>
        ///  Imports titles & properties from IMDB, TheTVdb, TheMovieDB.org, allmovie.com and AMG online databases. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_4 = "IDS_DISCCOPYPLUGIN_ADVERTISING_4";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_5

        /// <summary>
        ///  Data recovery from defective disc surfaces. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_5 = "IDS_DISCCOPYPLUGIN_ADVERTISING_5";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_6

        /// <summary>
        ///  Supports Cue and Bin format for cover, inlay and booklet printing pages. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_6 = "IDS_DISCCOPYPLUGIN_ADVERTISING_6";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_7

        /// <summary>
        ///  Simulates the use of protected copies on the target disc for testing purposes. 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_7 = "IDS_DISCCOPYPLUGIN_ADVERTISING_7";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_8

        /// <summary>
        ///  Copy protection compatibility mode for frequently occurring copy protection schemes (SecuROM, SafeDisc, TAGES, etc.) 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_8 = "IDS_DISCCOPYPLUGIN_ADVERTISING_8";

        #endregion

        #region IDS_DISCCOPYPLUGIN_ADVERTISING_9

        /// <summary>
        ///  Pro Copy is the disc copy chart topper by CNET.com! 
        /// </summary>
        public const string IDS_DISCCOPYPLUGIN_ADVERTISING_9 = "IDS_DISCCOPYPLUGIN_ADVERTISING_9";

        #endregion
    }
}
