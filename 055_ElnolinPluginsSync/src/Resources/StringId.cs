/*
 * Defines two hundred string constants whose values repeat their own identifiers letter for
 * letter, each beginning with IDS_SYNCPLUGIN_ and then a group segment such as CLOUD, PCSHARE,
 * SYNCSETTING, SYNCRESULT, BACKUPRESTORE, VIRTUAL_ALBUM, OPTIONDLG or WIZARD. Because every member
 * is const, its value is fixed at compile time and placed directly into each expression that reads
 * it. The class therefore has no state, no initialization and no required call order. Being
 * internal, it can be referenced only from inside its own assembly.
 */
using System.Security.Permissions;
using System.Windows.Markup;

namespace Elnolin.Plugins.Sync.Resources
{
    /// <summary>
    /// Static, so it can never be instantiated and members are read as StringId.Name. Const members
    /// also count as constant expressions, so callers may use them as switch case labels, attribute
    /// arguments and default parameter values. Equal literal strings are interned, so two uses of
    /// one member share a single string instance.
    /// </summary>
    internal static class StringId
    {
        /// <summary>
        /// The value is the identifier's own text, so nameof(IDS_SYNCPLUGIN_OK) and this constant
        /// both give the same 17 characters: 4 for IDS_, 11 for SYNCPLUGIN_ and 2 for OK. A new
        /// member should follow the same rule and copy its name into its value.
        /// </summary>
        public const string IDS_SYNCPLUGIN_OK = "IDS_SYNCPLUGIN_OK";
        
        /// <summary>
        /// Distinct from APPLICATION_CANCEL and BACKUPRESTORE_CANCEL_NAME further down. String ==
        /// and switch comparisons are ordinal and case sensitive, so these are three separate keys,
        /// and a lowercase "ids_syncplugin_cancel" matches none of them.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CANCEL = "IDS_SYNCPLUGIN_CANCEL";
        
        /// <summary>
        /// The CLOUD group takes the next twelve members, through SETUP_TITLE. Every value in it
        /// starts with IDS_SYNCPLUGIN_CLOUD_, so a StartsWith test on that prefix selects exactly
        /// these twelve.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CLOUD_WELCOME = "IDS_SYNCPLUGIN_CLOUD_WELCOME";
        
        /// <summary>
        /// FIRST, SECOND and THIRD are words inside the text rather than numbers. A caller holding
        /// a counter cannot reach these three by index without mapping 1, 2 and 3 onto the words
        /// itself.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CLOUD_FIRST_DESCRIPTION = "IDS_SYNCPLUGIN_CLOUD_FIRST_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_CLOUD_SECOND_DESCRIPTION = "IDS_SYNCPLUGIN_CLOUD_SECOND_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_CLOUD_THIRD_DESCRIPTION = "IDS_SYNCPLUGIN_CLOUD_THIRD_DESCRIPTION";
        
        /// <summary>
        /// Not interchangeable with WIZARD_EMAIL_ADDRESS: this text has no underscore between EMAIL
        /// and ADDRESS and carries the CLOUD segment, so the two values differ.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CLOUD_EMAILADDRESS = "IDS_SYNCPLUGIN_CLOUD_EMAILADDRESS";
        
        /// <summary>
        /// CLOUD_PASSWORD and WIZARD_PASSWORD are separate keys. Changing one value leaves every
        /// use of the other untouched.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CLOUD_PASSWORD = "IDS_SYNCPLUGIN_CLOUD_PASSWORD";
        
        public const string IDS_SYNCPLUGIN_CLOUD_FORGOTPASSWORD = "IDS_SYNCPLUGIN_CLOUD_FORGOTPASSWORD";
        
        /// <summary>
        /// Parallel to WIZARD_LOGIN, and the values differ only in the group segment. Neither can
        /// stand in for the other in an equality test.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CLOUD_LOGIN = "IDS_SYNCPLUGIN_CLOUD_LOGIN";
        
        public const string IDS_SYNCPLUGIN_CLOUD_MYCLOUD = "IDS_SYNCPLUGIN_CLOUD_MYCLOUD";
        
        public const string IDS_SYNCPLUGIN_CLOUD_USERCLOUD = "IDS_SYNCPLUGIN_CLOUD_USERCLOUD";
        
        public const string IDS_SYNCPLUGIN_CLOUD_UPGRADE = "IDS_SYNCPLUGIN_CLOUD_UPGRADE";
        
        public const string IDS_SYNCPLUGIN_CLOUD_SETUP_TITLE = "IDS_SYNCPLUGIN_CLOUD_SETUP_TITLE";
        
        /// <summary>
        /// Starts the first PCSHARE run of fifteen members, through SYNC_SELECT_DATA_TYPE. Three
        /// more PCSHARE members sit near the end, so a prefix search for IDS_SYNCPLUGIN_PCSHARE_
        /// returns eighteen values in all. OPTIONDLG_PC_SHARE and OPTIONDLG_PCSHARE_DESCRIPTION are
        /// not among them, since PCSHARE follows OPTIONDLG in their text.
        /// </summary>
        public const string IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION = "IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_AUTOSYNC_DESCRIPTION = "IDS_SYNCPLUGIN_PCSHARE_AUTOSYNC_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_ENABLEPCSHARE = "IDS_SYNCPLUGIN_PCSHARE_ENABLEPCSHARE";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_SYNCING = "IDS_SYNCPLUGIN_PCSHARE_SYNCING";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_IMPORTING = "IDS_SYNCPLUGIN_PCSHARE_IMPORTING";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_PCOPTION = "IDS_SYNCPLUGIN_PCSHARE_PCOPTION";
        
        /// <summary>
        /// The DISABLE members form a set of four: CAPTION, CONTENT, YES and NO. The YES and NO
        /// keys here are separate from the plain OK and CANCEL keys at the top.
        /// </summary>
        public const string IDS_SYNCPLUGIN_PCSHARE_DISABLE_CAPTION = "IDS_SYNCPLUGIN_PCSHARE_DISABLE_CAPTION";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_DISABLE_CONTENT = "IDS_SYNCPLUGIN_PCSHARE_DISABLE_CONTENT";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_DISABLE_YES = "IDS_SYNCPLUGIN_PCSHARE_DISABLE_YES";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_DISABLE_NO = "IDS_SYNCPLUGIN_PCSHARE_DISABLE_NO";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_VIEW_PCTITLE = "IDS_SYNCPLUGIN_PCSHARE_VIEW_PCTITLE";
        
        /// <summary>
        /// VIDEO, MUSIC and PHOTO under PCSHARE_SYNC are distinct from SYNCSETTING_MUSIC and
        /// SYNCSETTING_PHOTOS_AND_VIDEOS. For example, "IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC" and
        /// "IDS_SYNCPLUGIN_SYNCSETTING_MUSIC" share only the final word.
        /// </summary>
        public const string IDS_SYNCPLUGIN_PCSHARE_SYNC_VIDEO = "IDS_SYNCPLUGIN_PCSHARE_SYNC_VIDEO";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC = "IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_SYNC_PHOTO = "IDS_SYNCPLUGIN_PCSHARE_SYNC_PHOTO";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_SYNC_SELECT_DATA_TYPE = "IDS_SYNCPLUGIN_PCSHARE_SYNC_SELECT_DATA_TYPE";
        
        /// <summary>
        /// SYNCVIEW holds three members. SYNC_TO after them belongs to no group segment, so a
        /// StartsWith("IDS_SYNCPLUGIN_SYNC") test would also catch SYNC_TO, every SYNCWARNING,
        /// SYNCDELETE, SYNCSETTING, SYNCPROGRESS, SYNCPRIORITY and SYNCRESULT key.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCVIEW_LASTSYNCED = "IDS_SYNCPLUGIN_SYNCVIEW_LASTSYNCED";
        
        public const string IDS_SYNCPLUGIN_SYNCVIEW_SYNCOPTIONS = "IDS_SYNCPLUGIN_SYNCVIEW_SYNCOPTIONS";
        
        public const string IDS_SYNCPLUGIN_SYNCVIEW_SYNC = "IDS_SYNCPLUGIN_SYNCVIEW_SYNC";
        
        public const string IDS_SYNCPLUGIN_SYNC_TO = "IDS_SYNCPLUGIN_SYNC_TO";
        
        /// <summary>
        /// SYNCWARNING_MOUNTED has a counterpart, BACKUPRESTORE_MOUNTED. The two differ in group
        /// segment, so code choosing between them must name each one explicitly.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCWARNING_MOUNTED = "IDS_SYNCPLUGIN_SYNCWARNING_MOUNTED";
        
        public const string IDS_SYNCPLUGIN_SYNCWARNING_TITLE = "IDS_SYNCPLUGIN_SYNCWARNING_TITLE";
        
        public const string IDS_SYNCPLUGIN_ITUNES_TIP = "IDS_SYNCPLUGIN_ITUNES_TIP";
        
        public const string IDS_SYNCPLUGIN_WMP_TIP = "IDS_SYNCPLUGIN_WMP_TIP";
        
        public const string IDS_SYNCPLUGIN_DELLDEVICE_CONTENT = "IDS_SYNCPLUGIN_DELLDEVICE_CONTENT";
        
        /// <summary>
        /// The CLOSEWINDOW and SYNCDELETE pairs each split into TITLE and CONTENT. Their order is
        /// reversed between the two pairs, which matters only to code that relies on declaration
        /// order, such as reflection over the fields.
        /// </summary>
        public const string IDS_SYNCPLUGIN_CLOSEWINDOW_CONTENT = "IDS_SYNCPLUGIN_CLOSEWINDOW_CONTENT";
        
        public const string IDS_SYNCPLUGIN_CLOSEWINDOW_TITLE = "IDS_SYNCPLUGIN_CLOSEWINDOW_TITLE";
        
        public const string IDS_SYNCPLUGIN_SYNCDELETE_TITLE = "IDS_SYNCPLUGIN_SYNCDELETE_TITLE";
        
        public const string IDS_SYNCPLUGIN_SYNCDELETE_CONTENT = "IDS_SYNCPLUGIN_SYNCDELETE_CONTENT";
        
        /// <summary>
        /// The SYNCSETTING group runs for twenty-seven members, through ALL_PLAYLISTS. It includes
        /// plural, singular and INFO variants of several nouns; CONTACTS, CONTACT and CONTACTINFO,
        /// for example, are three separate values.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCSETTING_SETTINGS = "IDS_SYNCPLUGIN_SYNCSETTING_SETTINGS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_CONFLICTPRIORITY = "IDS_SYNCPLUGIN_SYNCSETTING_CONFLICTPRIORITY";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_MEDIACONFLICTPRIORITY = "IDS_SYNCPLUGIN_SYNCSETTING_MEDIACONFLICTPRIORITY";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_PIMCONFLICTPRIORITY = "IDS_SYNCPLUGIN_SYNCSETTING_PIMCONFLICTPRIORITY";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_BROWSING = "IDS_SYNCPLUGIN_SYNCSETTING_BROWSING";
        
        /// <summary>
        /// CONTACTS and CONTACT differ by one trailing character, so an ordinal lookup for one
        /// never falls back to the other. The same holds for DOCUMENTS and DOCUMENT, ALBUMS and
        /// ALBUM, and PLAYLISTS and PLAYLIST.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCSETTING_CONTACTS = "IDS_SYNCPLUGIN_SYNCSETTING_CONTACTS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_CONTACT = "IDS_SYNCPLUGIN_SYNCSETTING_CONTACT";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_CONTACTINFO = "IDS_SYNCPLUGIN_SYNCSETTING_CONTACTINFO";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTS = "IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENT = "IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENT";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTINFO = "IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTINFO";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_ALBUMS = "IDS_SYNCPLUGIN_SYNCSETTING_ALBUMS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_ALBUM = "IDS_SYNCPLUGIN_SYNCSETTING_ALBUM";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_ALBUMINFO = "IDS_SYNCPLUGIN_SYNCSETTING_ALBUMINFO";
        
        /// <summary>
        /// PLAYLISTS and PLAYLIST have no INFO sibling, unlike CONTACT, DOCUMENT and ALBUM.
        /// Appending INFO to IDS_SYNCPLUGIN_SYNCSETTING_PLAYLIST gives text that matches no member.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCSETTING_PLAYLISTS = "IDS_SYNCPLUGIN_SYNCSETTING_PLAYLISTS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_PLAYLIST = "IDS_SYNCPLUGIN_SYNCSETTING_PLAYLIST";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_NOITEMMESSAGE = "IDS_SYNCPLUGIN_SYNCSETTING_NOITEMMESSAGE";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_CHOOSEAFOLDER = "IDS_SYNCPLUGIN_SYNCSETTING_CHOOSEAFOLDER";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_CHOOSETITLE = "IDS_SYNCPLUGIN_SYNCSETTING_CHOOSETITLE";
        
        /// <summary>
        /// OUTLOOKACCOUNT is a suffix of EXPRESSOUTLOOKACCOUNT, so an EndsWith("OUTLOOKACCOUNT")
        /// test is true for both values, while an equality test separates them.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCSETTING_OUTLOOKACCOUNT = "IDS_SYNCPLUGIN_SYNCSETTING_OUTLOOKACCOUNT";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_EXPRESSOUTLOOKACCOUNT = "IDS_SYNCPLUGIN_SYNCSETTING_EXPRESSOUTLOOKACCOUNT";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_DESCRIPTION = "IDS_SYNCPLUGIN_SYNCSETTING_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_SELECT_CONTENT = "IDS_SYNCPLUGIN_SYNCSETTING_SELECT_CONTENT";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_PHOTOS_AND_VIDEOS = "IDS_SYNCPLUGIN_SYNCSETTING_PHOTOS_AND_VIDEOS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_ALL_COLLECTIONS = "IDS_SYNCPLUGIN_SYNCSETTING_ALL_COLLECTIONS";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_MUSIC = "IDS_SYNCPLUGIN_SYNCSETTING_MUSIC";
        
        public const string IDS_SYNCPLUGIN_SYNCSETTING_ALL_PLAYLISTS = "IDS_SYNCPLUGIN_SYNCSETTING_ALL_PLAYLISTS";
        
        public const string IDS_SYNCPLUGIN_SYNCPROGRESS_RESULTSTRING = "IDS_SYNCPLUGIN_SYNCPROGRESS_RESULTSTRING";
        
        public const string IDS_SYNCPLUGIN_SYNCPROGRESS_DIALOGTITLE = "IDS_SYNCPLUGIN_SYNCPROGRESS_DIALOGTITLE";
        
        /// <summary>
        /// The four SYNCPRIORITY members share one prefix. The three KEEPTHE values differ only
        /// after KEEPTHE, and ASKME is the fourth.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHENEWERITEM = "IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHENEWERITEM";
        
        public const string IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEPCITEM = "IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEPCITEM";
        
        public const string IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEDEVICEITEM = "IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEDEVICEITEM";
        
        public const string IDS_SYNCPLUGIN_SYNCPRIORITY_ASKME = "IDS_SYNCPLUGIN_SYNCPRIORITY_ASKME";
        
        /// <summary>
        /// SYNCRESULT holds nine members, from UNKNOWN through SKIP. Its names only partly match
        /// the BACKUPRESTORE result run further down. Replacing the SYNCRESULT segment with
        /// BACKUPRESTORE in IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL, for example, gives text
        /// that matches no member, because the backup side uses PCDISKFULL.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN = "IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_CANCELLED = "IDS_SYNCPLUGIN_SYNCRESULT_CANCELLED";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_DEVICESPACEFULL = "IDS_SYNCPLUGIN_SYNCRESULT_DEVICESPACEFULL";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL = "IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL";
        
        /// <summary>
        /// ACCESSDENIED, TRANSCODINGFAILED, FILENOTFOUND, SOURCEFILEOFFLINE and SKIP exist only
        /// under SYNCRESULT. Conversely, DISCONNECTED, FILEINVALID, PATHTOOLONG, MOUNTED, WARNING
        /// and INCOMPATIBLE exist only under BACKUPRESTORE.
        /// </summary>
        public const string IDS_SYNCPLUGIN_SYNCRESULT_ACCESSDENIED = "IDS_SYNCPLUGIN_SYNCRESULT_ACCESSDENIED";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_TRANSCODINGFAILED = "IDS_SYNCPLUGIN_SYNCRESULT_TRANSCODINGFAILED";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_FILENOTFOUND = "IDS_SYNCPLUGIN_SYNCRESULT_FILENOTFOUND";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_SOURCEFILEOFFLINE = "IDS_SYNCPLUGIN_SYNCRESULT_SOURCEFILEOFFLINE";
        
        public const string IDS_SYNCPLUGIN_SYNCRESULT_SKIP = "IDS_SYNCPLUGIN_SYNCRESULT_SKIP";
        
        /// <summary>
        /// The group segment is repeated here, giving BACKUPRESTORE_BACKUPRESTORE. This value is
        /// itself a prefix of no other member, because the rest of the run continues with
        /// BACKUPRESTORE_ followed by another word.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUPRESTORE = "IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUPRESTORE";
        
        /// <summary>
        /// The VIRTUAL_ALBUM value is a prefix of the ten members after the tooltip, so
        /// StartsWith("IDS_SYNCPLUGIN_VIRTUAL_ALBUM") matches eleven values.
        /// TOOLTIP_CREATE_VIRTUAL_ALBUM is not one of them, since its text places TOOLTIP first.
        /// </summary>
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM";
        
        public const string IDS_SYNCPLUGIN_TOOLTIP_CREATE_VIRTUAL_ALBUM = "IDS_SYNCPLUGIN_TOOLTIP_CREATE_VIRTUAL_ALBUM";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PREFIX = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PREFIX";
        
        /// <summary>
        /// VIRTUAL_ALBUM_NEW is a prefix of VIRTUAL_ALBUM_NEW_NAME, and NO_TIP is a prefix of
        /// NO_TIP_TITLE. Any prefix-based matching must test the longer value first or it will stop
        /// at the shorter one.
        /// </summary>
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW_NAME = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW_NAME";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NAMEEXISTS = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NAMEEXISTS";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEDLG_QUESTION_FORMAT = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEDLG_QUESTION_FORMAT";
        
        /// <summary>
        /// DELETEALL and DELETE differ only by the trailing ALL. An ordinal equality test separates
        /// them, but StartsWith on the DELETE value also accepts DELETEALL and
        /// DELETEDLG_QUESTION_FORMAT.
        /// </summary>
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEALL = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEALL";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETE = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETE";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PLAY = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PLAY";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP_TITLE = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP_TITLE";
        
        public const string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP = "IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP";
        
        /// <summary>
        /// The main BACKUPRESTORE run covers forty-seven members, through INCOMPATIBLE, plus the
        /// single one above the VIRTUAL_ALBUM group, forty-eight in all. BACKUP is a prefix of
        /// BACKUP_PROGRESS, BACKUP_NAME and BACKUP_INFO, and RESTORE likewise of its three.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_PROGRESS = "IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_PROGRESS";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_PROGRESS = "IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_PROGRESS";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP = "IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE = "IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_RESULT = "IDS_SYNCPLUGIN_BACKUPRESTORE_RESULT";
        
        /// <summary>
        /// CANCEL_NAME, BACK_NAME and NEXT_NAME parallel APPLICATION_CANCEL, APPLICATION_BACK and
        /// APPLICATION_NEXT, but they differ in both segment and suffix. Swapping one set for the
        /// other means editing every reference.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_CANCEL_NAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_CANCEL_NAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BACK_NAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_BACK_NAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_NEXT_NAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_NEXT_NAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BROWSE_NAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_BROWSE_NAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_NAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_NAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_INFO = "IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_INFO";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_NAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_NAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_INFO = "IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_INFO";
        
        /// <summary>
        /// The BACKUPRESTORE step groups follow a WINDOWTITLE, TITLE, DESCRIPTION and CONTENT
        /// pattern, but not completely. SELECTOPR has only WINDOWTITLE and DESCRIPTION, so
        /// composing "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR" + "_TITLE" gives text that no member
        /// holds.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_WINDOWTITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_WINDOWTITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_DESCRIPTION = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_WINDOWTITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_WINDOWTITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_TITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_TITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_DESCRIPTION = "IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_CONTENT_BACKUPNAME = "IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_CONTENT_BACKUPNAME";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_WINDOWTITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_WINDOWTITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_TITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_TITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_DESCRIPTION = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_MYCOMPUTER = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_MYCOMPUTER";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_PHONESD = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_PHONESD";
        
        /// <summary>
        /// SCANFILE has WINDOWTITLE, TITLE and DESCRIPTION but no CONTENT member. ENTERNAME and
        /// SELECTTARGET each add CONTENT values with their own suffixes.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_WINDOWTITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_WINDOWTITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_TITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_TITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_DESCRIPTION = "IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_WINDOWTITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_WINDOWTITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_TITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_TITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_DESCRIPTION = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_DESCRIPTION";
        
        /// <summary>
        /// FIRST_RADIOBUTTON and SECOND_RADIOBUTTON appear under both SELECTITEM and
        /// SELECTHANDLERS. The four values differ only in the step segment, for example
        /// SELECTITEM_CONTENT_FIRST_RADIOBUTTON versus SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_FIRST_RADIOBUTTON = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_FIRST_RADIOBUTTON";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_SECOND_RADIOBUTTON = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_SECOND_RADIOBUTTON";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_WINDOWTITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_WINDOWTITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_TITLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_TITLE";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_DESCRIPTION = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_SECOND_RADIOBUTTON = "IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_SECOND_RADIOBUTTON";
        
        /// <summary>
        /// The BACKUPRESTORE result run has ten members, through INCOMPATIBLE. UNKNOWN, CANCELLED
        /// and DEVICESPACEFULL share their last word with SYNCRESULT members, but all the values
        /// differ because the group segments differ.
        /// </summary>
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_UNKNOWN = "IDS_SYNCPLUGIN_BACKUPRESTORE_UNKNOWN";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_CANCELLED = "IDS_SYNCPLUGIN_BACKUPRESTORE_CANCELLED";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_DEVICESPACEFULL = "IDS_SYNCPLUGIN_BACKUPRESTORE_DEVICESPACEFULL";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_PCDISKFULL = "IDS_SYNCPLUGIN_BACKUPRESTORE_PCDISKFULL";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_DISCONNECTED = "IDS_SYNCPLUGIN_BACKUPRESTORE_DISCONNECTED";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_FILEINVALID = "IDS_SYNCPLUGIN_BACKUPRESTORE_FILEINVALID";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_PATHTOOLONG = "IDS_SYNCPLUGIN_BACKUPRESTORE_PATHTOOLONG";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_MOUNTED = "IDS_SYNCPLUGIN_BACKUPRESTORE_MOUNTED";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_WARNING = "IDS_SYNCPLUGIN_BACKUPRESTORE_WARNING";
        
        public const string IDS_SYNCPLUGIN_BACKUPRESTORE_INCOMPATIBLE = "IDS_SYNCPLUGIN_BACKUPRESTORE_INCOMPATIBLE";
        
        /// <summary>
        /// OPTIONDLG holds seven members. ENABLE and DISABLE are separate values, and SYNCFOLDER is
        /// a prefix of SYNCFOLDER_DESCRIPTION and SYNCFOLDER_BROWSE.
        /// </summary>
        public const string IDS_SYNCPLUGIN_OPTIONDLG_PC_SHARE = "IDS_SYNCPLUGIN_OPTIONDLG_PC_SHARE";
        
        public const string IDS_SYNCPLUGIN_OPTIONDLG_PCSHARE_DESCRIPTION = "IDS_SYNCPLUGIN_OPTIONDLG_PCSHARE_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_OPTIONDLG_ENABLE = "IDS_SYNCPLUGIN_OPTIONDLG_ENABLE";
        
        public const string IDS_SYNCPLUGIN_OPTIONDLG_DISABLE = "IDS_SYNCPLUGIN_OPTIONDLG_DISABLE";
        
        public const string IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER = "IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER";
        
        public const string IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_DESCRIPTION = "IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_BROWSE = "IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_BROWSE";
        
        /// <summary>
        /// This second PCSHARE run continues the naming of the first. FIRST_DESCRIPTION and
        /// SECOND_DESCRIPTION match the CLOUD pair in suffix only, so each of the four values is
        /// distinct.
        /// </summary>
        public const string IDS_SYNCPLUGIN_PCSHARE_FIRST_DESCRIPTION = "IDS_SYNCPLUGIN_PCSHARE_FIRST_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_SECOND_DESCRIPTION = "IDS_SYNCPLUGIN_PCSHARE_SECOND_DESCRIPTION";
        
        public const string IDS_SYNCPLUGIN_PCSHARE_CURRENTACCOUNT = "IDS_SYNCPLUGIN_PCSHARE_CURRENTACCOUNT";
        
        /// <summary>
        /// ITEM sits directly under the common prefix with no group segment. Its value is a prefix
        /// of no other member, because every other value continues with a different word after
        /// IDS_SYNCPLUGIN_.
        /// </summary>
        public const string IDS_SYNCPLUGIN_ITEM = "IDS_SYNCPLUGIN_ITEM";
        
        public const string IDS_SYNCPLUGIN_APPLICATION_CANCEL = "IDS_SYNCPLUGIN_APPLICATION_CANCEL";
        
        public const string IDS_SYNCPLUGIN_APPLICATION_BACK = "IDS_SYNCPLUGIN_APPLICATION_BACK";
        
        public const string IDS_SYNCPLUGIN_APPLICATION_NEXT = "IDS_SYNCPLUGIN_APPLICATION_NEXT";
        
        /// <summary>
        /// SIGN_IN is a prefix of no member: PLEASE_SIGN_IN only ends with the same text, and
        /// SIGN_OUT differs after SIGN_. An EndsWith("SIGN_IN") test matches two of the three
        /// DASHBOARD values.
        /// </summary>
        public const string IDS_SYNCPLUGIN_DASHBOARD_SIGN_IN = "IDS_SYNCPLUGIN_DASHBOARD_SIGN_IN";
        
        public const string IDS_SYNCPLUGIN_DASHBOARD_SIGN_OUT = "IDS_SYNCPLUGIN_DASHBOARD_SIGN_OUT";
        
        public const string IDS_SYNCPLUGIN_DASHBOARD_PLEASE_SIGN_IN = "IDS_SYNCPLUGIN_DASHBOARD_PLEASE_SIGN_IN";
        
        /// <summary>
        /// The WIZARD group is the largest single run, thirty-nine members through
        /// LOGIN_YOUR_ACCOUNT. Its email, password and login values are separate from the CLOUD
        /// ones above.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_ENTER_YOUR_ACCOUNT = "IDS_SYNCPLUGIN_WIZARD_ENTER_YOUR_ACCOUNT";
        
        public const string IDS_SYNCPLUGIN_WIZARD_EMAIL_ADDRESS = "IDS_SYNCPLUGIN_WIZARD_EMAIL_ADDRESS";
        
        public const string IDS_SYNCPLUGIN_WIZARD_PASSWORD = "IDS_SYNCPLUGIN_WIZARD_PASSWORD";
        
        public const string IDS_SYNCPLUGIN_WIZARD_CREATE_NEW_ACCOUNT = "IDS_SYNCPLUGIN_WIZARD_CREATE_NEW_ACCOUNT";
        
        public const string IDS_SYNCPLUGIN_WIZARD_LOGIN = "IDS_SYNCPLUGIN_WIZARD_LOGIN";
        
        /// <summary>
        /// VERIFY_EMAIL_ADDRESS, VERIFY_PASSWORD and VERIFY_CODE share the VERIFY_ prefix with no
        /// other WIZARD member. ENTER_A_CORRECT_VERIFY_CODE contains VERIFY_CODE in the middle of
        /// its text, not at the start.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_VERIFY_EMAIL_ADDRESS = "IDS_SYNCPLUGIN_WIZARD_VERIFY_EMAIL_ADDRESS";
        
        public const string IDS_SYNCPLUGIN_WIZARD_USERNAME = "IDS_SYNCPLUGIN_WIZARD_USERNAME";
        
        public const string IDS_SYNCPLUGIN_WIZARD_VERIFY_PASSWORD = "IDS_SYNCPLUGIN_WIZARD_VERIFY_PASSWORD";
        
        public const string IDS_SYNCPLUGIN_WIZARD_VERIFY_CODE = "IDS_SYNCPLUGIN_WIZARD_VERIFY_CODE";
        
        /// <summary>
        /// The entries from ENTER_A_VALID_EMAIL through EMAIL_EXISTS follow one another, but
        /// nothing in the class marks them as a set. Code that needs them together must list each
        /// member.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL = "IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL";
        
        public const string IDS_SYNCPLUGIN_WIZARD_ENTER_A_CORRECT_VERIFY_CODE = "IDS_SYNCPLUGIN_WIZARD_ENTER_A_CORRECT_VERIFY_CODE";
        
        public const string IDS_SYNCPLUGIN_WIZARD_TWO_EMAILS_NOT_MATCH = "IDS_SYNCPLUGIN_WIZARD_TWO_EMAILS_NOT_MATCH";
        
        /// <summary>
        /// USERNAME_LENGTH and PASSWORD_LENGTH only hold key text. No length or limit is stored in
        /// this class.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_USERNAME_LENGTH = "IDS_SYNCPLUGIN_WIZARD_USERNAME_LENGTH";
        
        public const string IDS_SYNCPLUGIN_WIZARD_PASSWORD_LENGTH = "IDS_SYNCPLUGIN_WIZARD_PASSWORD_LENGTH";
        
        public const string IDS_SYNCPLUGIN_WIZARD_TWO_PASSWORDS_NOT_MATCH = "IDS_SYNCPLUGIN_WIZARD_TWO_PASSWORDS_NOT_MATCH";
        
        public const string IDS_SYNCPLUGIN_WIZARD_INVALID_EMAIL_OR_PASSWORD = "IDS_SYNCPLUGIN_WIZARD_INVALID_EMAIL_OR_PASSWORD";
        
        public const string IDS_SYNCPLUGIN_WIZARD_NETWORK_UNAVAILABLE = "IDS_SYNCPLUGIN_WIZARD_NETWORK_UNAVAILABLE";
        
        public const string IDS_SYNCPLUGIN_WIZARD_USER_IS_NOT_ACTIVATED = "IDS_SYNCPLUGIN_WIZARD_USER_IS_NOT_ACTIVATED";
        
        public const string IDS_SYNCPLUGIN_WIZARD_INPUT_YOUR_PASSWORD = "IDS_SYNCPLUGIN_WIZARD_INPUT_YOUR_PASSWORD";
        
        public const string IDS_SYNCPLUGIN_WIZARD_INPUT_A_VALID_PASSWORD = "IDS_SYNCPLUGIN_WIZARD_INPUT_A_VALID_PASSWORD";
        
        public const string IDS_SYNCPLUGIN_WIZARD_USERNAME_EXISTS = "IDS_SYNCPLUGIN_WIZARD_USERNAME_EXISTS";
        
        public const string IDS_SYNCPLUGIN_WIZARD_USERNAME_BEGINS = "IDS_SYNCPLUGIN_WIZARD_USERNAME_BEGINS";
        
        public const string IDS_SYNCPLUGIN_WIZARD_USERNAME_ALLOWED = "IDS_SYNCPLUGIN_WIZARD_USERNAME_ALLOWED";
        
        public const string IDS_SYNCPLUGIN_WIZARD_EMAIL_EXISTS = "IDS_SYNCPLUGIN_WIZARD_EMAIL_EXISTS";
        
        public const string IDS_SYNCPLUGIN_WIZARD_REFRESH = "IDS_SYNCPLUGIN_WIZARD_REFRESH";
        
        /// <summary>
        /// The value matches the identifier exactly, ACOUNT spelling included, so any lookup keyed
        /// on it must use that same spelling. A substring search for CREATE_ACCOUNT finds none of
        /// CREATE_NEW_ACCOUNT, CREATE_ACOUNT or TITLE_CREATE_YOUR_ACCOUNT.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_CREATE_ACOUNT = "IDS_SYNCPLUGIN_WIZARD_CREATE_ACOUNT";
        
        public const string IDS_SYNCPLUGIN_WIZARD_PERSONAL_DATA = "IDS_SYNCPLUGIN_WIZARD_PERSONAL_DATA";
        
        public const string IDS_SYNCPLUGIN_WIZARD_COUNTRY_REGION = "IDS_SYNCPLUGIN_WIZARD_COUNTRY_REGION";
        
        public const string IDS_SYNCPLUGIN_WIZARD_FIRST_NAME = "IDS_SYNCPLUGIN_WIZARD_FIRST_NAME";
        
        public const string IDS_SYNCPLUGIN_WIZARD_LAST_NAME = "IDS_SYNCPLUGIN_WIZARD_LAST_NAME";
        
        public const string IDS_SYNCPLUGIN_WIZARD_SUBSCRIBE = "IDS_SYNCPLUGIN_WIZARD_SUBSCRIBE";
        
        public const string IDS_SYNCPLUGIN_WIZARD_NEWSLETTER_LANGUAGE = "IDS_SYNCPLUGIN_WIZARD_NEWSLETTER_LANGUAGE";
        
        /// <summary>
        /// ACCOUNT_CREATED, CONFIRMATION_BEEN_SENT and FOLLOW_THE_INSTRUCTIONS are independent
        /// values. Their order here affects only code that enumerates the fields by reflection.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_ACCOUNT_CREATED = "IDS_SYNCPLUGIN_WIZARD_ACCOUNT_CREATED";
        
        public const string IDS_SYNCPLUGIN_WIZARD_CONFIRMATION_BEEN_SENT = "IDS_SYNCPLUGIN_WIZARD_CONFIRMATION_BEEN_SENT";
        
        public const string IDS_SYNCPLUGIN_WIZARD_FOLLOW_THE_INSTRUCTIONS = "IDS_SYNCPLUGIN_WIZARD_FOLLOW_THE_INSTRUCTIONS";
        
        /// <summary>
        /// VALIDATE_YOUR_ACCOUNT and ACTIVATE_YOUR_ACCOUNT differ only in their first word.
        /// USER_IS_NOT_ACTIVATED is separate text that shares no suffix with either.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_VALIDATE_YOUR_ACCOUNT = "IDS_SYNCPLUGIN_WIZARD_VALIDATE_YOUR_ACCOUNT";
        
        public const string IDS_SYNCPLUGIN_WIZARD_ACTIVATE_YOUR_ACCOUNT = "IDS_SYNCPLUGIN_WIZARD_ACTIVATE_YOUR_ACCOUNT";
        
        public const string IDS_SYNCPLUGIN_WIZARD_TITLE_CREATE_YOUR_ACCOUNT = "IDS_SYNCPLUGIN_WIZARD_TITLE_CREATE_YOUR_ACCOUNT";
        
        /// <summary>
        /// LOGIN_YOUR_ACCOUNT differs from the plain WIZARD_LOGIN value by its trailing words, so
        /// StartsWith on WIZARD_LOGIN also matches it.
        /// </summary>
        public const string IDS_SYNCPLUGIN_WIZARD_LOGIN_YOUR_ACCOUNT = "IDS_SYNCPLUGIN_WIZARD_LOGIN_YOUR_ACCOUNT";
    }
}
