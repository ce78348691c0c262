/*
 * Maps resource keys to static read-only string properties; each getter passes one string literal
 * to StringLoader.LoadString and returns the result unchanged. In every property shown, the
 * literal is spelled exactly like the property name, so the property name tells a maintainer which
 * resource entry it reads. The class declares no fields, so nothing is cached: each property read
 * makes a fresh LoadString call. The properties share no state and depend on no call order, so
 * they can be read in any sequence from anywhere inside the assembly. After the common
 * IDS_SYNCPLUGIN prefix, the keys fall into groups such as CLOUD, PCSHARE, SYNCSETTING,
 * SYNCRESULT, BACKUPRESTORE, OPTIONDLG and WIZARD.
 */
namespace Elnolin.Plugins.Sync.Resources
{
    using Elnolin.Sdk.Resources;

    /// <summary>
    /// The class is static and internal, so it cannot be instantiated and is visible only within
    /// this assembly. Every member is a get-only property, so callers can read texts but cannot
    /// assign them; changing a text means editing the resource entry, not this class. Each
    /// SuppressMessage attribute here is read only by code analysis tools and does not change what
    /// a getter returns at run time.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OK
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OK
        {
            // The property has only a getter, so an assignment such as Strings.IDS_SYNCPLUGIN_OK =
            // value fails to compile rather than overriding the text.
            get
            {
                // The key is a literal rather than nameof(...), so renaming this property with a
                // refactoring tool leaves the looked-up key unchanged and the lookup keeps
                // working.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OK");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CANCEL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CANCEL
        {
            get
            {
                // This key is separate from IDS_SYNCPLUGIN_APPLICATION_CANCEL and
                // IDS_SYNCPLUGIN_BACKUPRESTORE_CANCEL_NAME, so editing one resource entry does not
                // change the text the other two return.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CANCEL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_WELCOME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_WELCOME
        {
            get
            {
                // This is the first key of the CLOUD group; all members of that group follow the
                // same pattern and add no fallback of their own.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_WELCOME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_FIRST_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_FIRST_DESCRIPTION
        {
            get
            {
                // FIRST, SECOND and THIRD descriptions are three independent keys; the getter does
                // not join them, so a caller wanting them together must combine the three returned
                // strings itself.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_FIRST_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_SECOND_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_SECOND_DESCRIPTION
        {
            get
            {
                // The result of LoadString is passed back without trimming or formatting, so
                // whatever LoadString returns for this key, including null or an empty string,
                // reaches the caller as is.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_SECOND_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_THIRD_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_THIRD_DESCRIPTION
        {
            get
            {
                // The last of the three numbered CLOUD descriptions; adding a fourth requires both
                // a new resource entry and a new property that follows this same pattern.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_THIRD_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_EMAILADDRESS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_EMAILADDRESS
        {
            get
            {
                // The CLOUD group spells this key EMAILADDRESS with no underscore, while the
                // WIZARD group uses EMAIL_ADDRESS; they are different keys and load different
                // entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_EMAILADDRESS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_PASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_PASSWORD
        {
            // No field backs this getter, so reading the property twice performs two separate
            // LoadString calls.
            get
            {
                // This key is distinct from IDS_SYNCPLUGIN_WIZARD_PASSWORD further down; each
                // looks up its own resource entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_PASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_FORGOTPASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_FORGOTPASSWORD
        {
            get
            {
                // The key is FORGOTPASSWORD written as one word; the literal must match the
                // resource entry character for character for the lookup to reach it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_FORGOTPASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_LOGIN
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_LOGIN
        {
            get
            {
                // This CLOUD login key is separate from IDS_SYNCPLUGIN_WIZARD_LOGIN, so the two
                // can carry different texts.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_LOGIN");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_MYCLOUD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_MYCLOUD
        {
            get
            {
                // MYCLOUD and USERCLOUD, which follows, are two keys in the same group; the
                // getters do not derive one from the other.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_MYCLOUD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_USERCLOUD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_USERCLOUD
        {
            get
            {
                // The getter does no substitution, so any per-user part of this text has to be
                // inserted by the caller after the property returns.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_USERCLOUD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_UPGRADE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_UPGRADE
        {
            get
            {
                // As with the rest of the CLOUD group, this getter holds no state and can be read
                // before or after any other property.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_UPGRADE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOUD_SETUP_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOUD_SETUP_TITLE
        {
            get
            {
                // This is the last CLOUD key; the next getter begins the PCSHARE group, which uses
                // the same forward-and-return pattern.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOUD_SETUP_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION
        {
            // Every read re-enters LoadString here; a caller that uses this text in a loop can
            // store it in a local once before the loop.
            get
            {
                // This key and IDS_SYNCPLUGIN_PCSHARE_AUTOSYNC_DESCRIPTION differ only by the AUTO
                // part, so a slip between them loads the other entry without any error from this
                // class.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_AUTOSYNC_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_AUTOSYNC_DESCRIPTION
        {
            get
            {
                // This key is the AUTO variant of the sync description just above; each has its
                // own resource entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_AUTOSYNC_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_ENABLEPCSHARE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_ENABLEPCSHARE
        {
            get
            {
                // ENABLEPCSHARE repeats the group name inside the key; the literal is used exactly
                // as written and is never built from parts.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_ENABLEPCSHARE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SYNCING
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SYNCING
        {
            get
            {
                // SYNCING and IMPORTING are separate keys with no shared logic here; which one is
                // shown is decided by the callers.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SYNCING");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_IMPORTING
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_IMPORTING
        {
            get
            {
                // The getter returns the loaded text unchanged; nothing in this class appends
                // counts or progress values to it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_IMPORTING");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_PCOPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_PCOPTION
        {
            get
            {
                // This key sits under PCSHARE rather than under OPTIONDLG, so it is a different
                // entry from IDS_SYNCPLUGIN_OPTIONDLG_PC_SHARE.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_PCOPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_DISABLE_CAPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_DISABLE_CAPTION
        {
            get
            {
                // CAPTION, CONTENT, YES and NO under PCSHARE_DISABLE form a set of four
                // independent keys; each getter loads only its own entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_DISABLE_CAPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_DISABLE_CONTENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_DISABLE_CONTENT
        {
            get
            {
                // This is the body key of the DISABLE set; the getter does not combine it with the
                // caption key above.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_DISABLE_CONTENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_DISABLE_YES
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_DISABLE_YES
        {
            get
            {
                // This DISABLE_YES key is separate from IDS_SYNCPLUGIN_OK, so the two button texts
                // can differ.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_DISABLE_YES");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_DISABLE_NO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_DISABLE_NO
        {
            get
            {
                // Likewise, DISABLE_NO is independent of IDS_SYNCPLUGIN_CANCEL and loads its own
                // entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_DISABLE_NO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_VIEW_PCTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_VIEW_PCTITLE
        {
            get
            {
                // VIEW_PCTITLE adds a VIEW segment to the key; the getter does nothing beyond
                // passing that exact literal.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_VIEW_PCTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SYNC_VIDEO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SYNC_VIDEO
        {
            get
            {
                // VIDEO, MUSIC and PHOTO under PCSHARE_SYNC are three sibling keys; each getter is
                // independent of the others.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SYNC_VIDEO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC
        {
            get
            {
                // This PCSHARE music key is different from IDS_SYNCPLUGIN_SYNCSETTING_MUSIC
                // further down, so the two texts are maintained separately.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SYNC_PHOTO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SYNC_PHOTO
        {
            get
            {
                // The key reads PHOTO in the singular, which sets it apart from the SYNCSETTING
                // key PHOTOS_AND_VIDEOS.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SYNC_PHOTO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SYNC_SELECT_DATA_TYPE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SYNC_SELECT_DATA_TYPE
        {
            get
            {
                // This is the last PCSHARE_SYNC key; like the others, the getter returns null or
                // empty text unchanged if LoadString yields it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SYNC_SELECT_DATA_TYPE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCVIEW_LASTSYNCED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCVIEW_LASTSYNCED
        {
            get
            {
                // The returned string carries no date or time; any timestamp shown next to this
                // text must be added by the caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCVIEW_LASTSYNCED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCVIEW_SYNCOPTIONS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCVIEW_SYNCOPTIONS
        {
            get
            {
                // SYNCVIEW keys are a small group of three; this getter, like its siblings, makes
                // one LoadString call per read.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCVIEW_SYNCOPTIONS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCVIEW_SYNC
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCVIEW_SYNC
        {
            get
            {
                // SYNCVIEW_SYNC and SYNC_TO, which follows, differ in group segment and in suffix;
                // they are unrelated entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCVIEW_SYNC");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNC_TO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNC_TO
        {
            get
            {
                // SYNC_TO has no group segment between the prefix and its suffix; the literal must
                // still match the resource entry exactly.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNC_TO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCWARNING_MOUNTED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCWARNING_MOUNTED
        {
            get
            {
                // SYNCWARNING_MOUNTED is a separate entry from
                // IDS_SYNCPLUGIN_BACKUPRESTORE_MOUNTED, so the sync and backup paths can show
                // different texts.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCWARNING_MOUNTED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCWARNING_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCWARNING_TITLE
        {
            get
            {
                // This title key pairs with the MOUNTED key above by name only; the getters do not
                // reference each other.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCWARNING_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_ITUNES_TIP
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_ITUNES_TIP
        {
            // Each of these single-key getters can be read in any order; none depends on a
            // previous lookup.
            get
            {
                // The getter only forwards the fixed literal and returns the loaded value, adding
                // no conditions about which tip is shown.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_ITUNES_TIP");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WMP_TIP
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WMP_TIP
        {
            get
            {
                // This tip key is looked up independently of the previous one; choosing between
                // them is up to the caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WMP_TIP");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_DELLDEVICE_CONTENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_DELLDEVICE_CONTENT
        {
            get
            {
                // The key is used exactly as written; the getter makes no device check before
                // returning the text.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_DELLDEVICE_CONTENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOSEWINDOW_CONTENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOSEWINDOW_CONTENT
        {
            get
            {
                // CLOSEWINDOW_CONTENT and CLOSEWINDOW_TITLE form a content-and-title pair loaded
                // by two separate calls.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOSEWINDOW_CONTENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_CLOSEWINDOW_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_CLOSEWINDOW_TITLE
        {
            get
            {
                // The title getter is independent of the content getter above, so reading one does
                // not load the other.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_CLOSEWINDOW_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCDELETE_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCDELETE_TITLE
        {
            get
            {
                // SYNCDELETE has the same title-then-content pair shape as CLOSEWINDOW; each key
                // is still its own entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCDELETE_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCDELETE_CONTENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCDELETE_CONTENT
        {
            get
            {
                // No argument is substituted into this text here; if the entry expects values, the
                // caller must insert them.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCDELETE_CONTENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_SETTINGS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_SETTINGS
        {
            get
            {
                // This is the first SYNCSETTING key; the group is the largest run of keys sharing
                // one segment before the PIM and media variants.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_SETTINGS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_CONFLICTPRIORITY
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_CONFLICTPRIORITY
        {
            get
            {
                // CONFLICTPRIORITY, MEDIACONFLICTPRIORITY and PIMCONFLICTPRIORITY are three keys
                // that share a suffix; only the prefix segment tells them apart.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_CONFLICTPRIORITY");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_MEDIACONFLICTPRIORITY
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_MEDIACONFLICTPRIORITY
        {
            get
            {
                // This is the MEDIA variant of the conflict priority key; it loads a different
                // entry from the plain CONFLICTPRIORITY key.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_MEDIACONFLICTPRIORITY");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_PIMCONFLICTPRIORITY
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_PIMCONFLICTPRIORITY
        {
            get
            {
                // This is the PIM variant; the name is used as it stands, and the getter treats it
                // like any other literal.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_PIMCONFLICTPRIORITY");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_BROWSING
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_BROWSING
        {
            get
            {
                // BROWSING stands alone in the SYNCSETTING group with no singular or plural
                // partner.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_BROWSING");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_CONTACTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_CONTACTS
        {
            get
            {
                // CONTACTS here and CONTACT in the next getter differ only by a trailing S, so a
                // slip in either literal silently loads the other entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_CONTACTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_CONTACT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_CONTACT
        {
            // This getter is read-only, and like all the others it returns a freshly loaded value
            // on every access.
            get
            {
                // This is the singular partner of CONTACTS; a caller picking singular or plural
                // makes that choice itself, since neither getter takes a count.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_CONTACT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_CONTACTINFO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_CONTACTINFO
        {
            get
            {
                // CONTACTINFO, DOCUMENTINFO and ALBUMINFO follow one naming pattern, and each is a
                // separate resource entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_CONTACTINFO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTS
        {
            get
            {
                // DOCUMENTS and DOCUMENT are another plural and singular pair that differ by one
                // letter in the key.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENT
        {
            get
            {
                // The singular document key; the getter does not check a count or build a plural
                // form.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTINFO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTINFO
        {
            get
            {
                // The INFO key for documents; its text is returned unformatted, with no item
                // counts filled in.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_DOCUMENTINFO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_ALBUMS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_ALBUMS
        {
            get
            {
                // ALBUMS and ALBUM make the third plural and singular pair in this group, loaded
                // independently.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_ALBUMS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_ALBUM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_ALBUM
        {
            get
            {
                // This SYNCSETTING album key is different from IDS_SYNCPLUGIN_VIRTUAL_ALBUM, so
                // the two names can be translated differently.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_ALBUM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_ALBUMINFO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_ALBUMINFO
        {
            get
            {
                // The INFO key for albums; as with the other INFO keys, nothing is substituted
                // into it here.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_ALBUMINFO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_PLAYLISTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_PLAYLISTS
        {
            get
            {
                // PLAYLISTS differs from IDS_SYNCPLUGIN_SYNCSETTING_ALL_PLAYLISTS by the ALL_
                // segment; the two are separate entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_PLAYLISTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_PLAYLIST
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_PLAYLIST
        {
            get
            {
                // This is the singular playlist key; together with PLAYLISTS it completes the
                // fourth plural and singular pair.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_PLAYLIST");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_NOITEMMESSAGE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_NOITEMMESSAGE
        {
            get
            {
                // NOITEMMESSAGE is a single key for the empty case; the getter does not check
                // whether any items exist.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_NOITEMMESSAGE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_CHOOSEAFOLDER
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_CHOOSEAFOLDER
        {
            get
            {
                // CHOOSEAFOLDER and CHOOSETITLE are two keys loaded by separate calls; this getter
                // returns only the first.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_CHOOSEAFOLDER");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_CHOOSETITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_CHOOSETITLE
        {
            get
            {
                // This getter loads only the title key and does not open any folder dialog itself.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_CHOOSETITLE");
            }
        }

        /// <summary>
        /// This property and the next use keys that differ only by the word EXPRESS before the
        /// account part, so a slip between them loads the other entry without any error from this
        /// class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_OUTLOOKACCOUNT
        {
            get
            {
                // The account key is looked up like every other key in the class: one fixed
                // literal, with the result returned as is.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_OUTLOOKACCOUNT");
            }
        }

        /// <summary>
        /// This is the EXPRESS-prefixed partner of the account key above, following the same
        /// single-call pattern.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_EXPRESSOUTLOOKACCOUNT
        {
            get
            {
                // As elsewhere, no caching is done, so each read of this property calls LoadString
                // again.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_EXPRESSOUTLOOKACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_DESCRIPTION
        {
            get
            {
                // This SYNCSETTING description is independent of
                // IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION, even though both names end in
                // DESCRIPTION.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_SELECT_CONTENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_SELECT_CONTENT
        {
            get
            {
                // SELECT_CONTENT begins the run of SYNCSETTING keys written with underscores
                // between words, such as ALL_COLLECTIONS and ALL_PLAYLISTS.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_SELECT_CONTENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_PHOTOS_AND_VIDEOS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_PHOTOS_AND_VIDEOS
        {
            get
            {
                // PHOTOS_AND_VIDEOS is one key for a combined label, not two keys joined by this
                // getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_PHOTOS_AND_VIDEOS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_ALL_COLLECTIONS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_ALL_COLLECTIONS
        {
            get
            {
                // ALL_COLLECTIONS is a separate entry; the getter does not enumerate any
                // collections to produce it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_ALL_COLLECTIONS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_MUSIC
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_MUSIC
        {
            get
            {
                // This music key lives in the SYNCSETTING group; the PCSHARE group has its own
                // IDS_SYNCPLUGIN_PCSHARE_SYNC_MUSIC.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_MUSIC");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCSETTING_ALL_PLAYLISTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCSETTING_ALL_PLAYLISTS
        {
            get
            {
                // ALL_PLAYLISTS is distinct from PLAYLISTS and PLAYLIST above; the three getters
                // never fall back to one another.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCSETTING_ALL_PLAYLISTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCPROGRESS_RESULTSTRING
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCPROGRESS_RESULTSTRING
        {
            get
            {
                // The key name ends in RESULTSTRING, but the getter applies no formatting, so any
                // counts or values must be merged in by the caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCPROGRESS_RESULTSTRING");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCPROGRESS_DIALOGTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCPROGRESS_DIALOGTITLE
        {
            get
            {
                // The dialog title key is loaded separately from the result string above; reading
                // one does not load the other.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCPROGRESS_DIALOGTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHENEWERITEM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHENEWERITEM
        {
            get
            {
                // KEEPTHENEWERITEM is the first of four SYNCPRIORITY keys; each getter returns
                // only its own option text.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHENEWERITEM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEPCITEM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEPCITEM
        {
            get
            {
                // This PC option key differs from the device option key below only in the word
                // before ITEM.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEPCITEM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEDEVICEITEM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEDEVICEITEM
        {
            get
            {
                // As noted above, this device option key is a one-word change from the PC option
                // key, so a slip silently swaps the two texts.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCPRIORITY_KEEPTHEDEVICEITEM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCPRIORITY_ASKME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCPRIORITY_ASKME
        {
            get
            {
                // ASKME closes the SYNCPRIORITY set; the getter returns the label only and does
                // not decide any conflict.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCPRIORITY_ASKME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN
        {
            get
            {
                // SYNCRESULT keys start here; IDS_SYNCPLUGIN_BACKUPRESTORE_UNKNOWN is a separate
                // key with the same suffix in another group.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_CANCELLED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_CANCELLED
        {
            get
            {
                // This key is spelled CANCELLED with a double L; the BACKUPRESTORE group has its
                // own CANCELLED key, which is a different entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_CANCELLED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_DEVICESPACEFULL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_DEVICESPACEFULL
        {
            get
            {
                // DEVICESPACEFULL appears in both the SYNCRESULT and BACKUPRESTORE groups; the
                // group segment keeps the two entries apart.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_DEVICESPACEFULL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL
        {
            get
            {
                // COMPUTERSPACEFULL here corresponds by name to PCDISKFULL in the BACKUPRESTORE
                // group, but the keys differ and load different entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_ACCESSDENIED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_ACCESSDENIED
        {
            get
            {
                // ACCESSDENIED is returned as plain text; the getter does not inspect any error
                // code to choose it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_ACCESSDENIED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_TRANSCODINGFAILED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_TRANSCODINGFAILED
        {
            get
            {
                // TRANSCODINGFAILED is a fixed key; any file name or detail must be added by the
                // caller, since nothing is substituted here.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_TRANSCODINGFAILED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_FILENOTFOUND
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_FILENOTFOUND
        {
            get
            {
                // FILENOTFOUND is a SYNCRESULT key only; the BACKUPRESTORE group uses FILEINVALID,
                // which is a different entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_FILENOTFOUND");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_SOURCEFILEOFFLINE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_SOURCEFILEOFFLINE
        {
            get
            {
                // SOURCEFILEOFFLINE is written as one run of letters; the literal must match the
                // resource entry exactly for the lookup to reach it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_SOURCEFILEOFFLINE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_SYNCRESULT_SKIP
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_SYNCRESULT_SKIP
        {
            get
            {
                // SKIP ends the SYNCRESULT run; the next getter moves to the BACKUPRESTORE group.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_SYNCRESULT_SKIP");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUPRESTORE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUPRESTORE
        {
            get
            {
                // This key repeats BACKUPRESTORE as both group and suffix; the getter uses the
                // doubled literal exactly as written.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUPRESTORE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM
        {
            get
            {
                // This is the first VIRTUAL_ALBUM key; the following ones extend it with suffixes
                // such as _PREFIX, _NEW and _DELETE.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_TOOLTIP_CREATE_VIRTUAL_ALBUM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_TOOLTIP_CREATE_VIRTUAL_ALBUM
        {
            get
            {
                // The tooltip key puts TOOLTIP ahead of the VIRTUAL_ALBUM part, so it does not
                // share the prefix used by the other VIRTUAL_ALBUM keys.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_TOOLTIP_CREATE_VIRTUAL_ALBUM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PREFIX
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PREFIX
        {
            get
            {
                // The getter returns the PREFIX text alone; joining it to a name is left to the
                // caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PREFIX");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW
        {
            get
            {
                // NEW and NEW_NAME, which follows, are two separate keys; one is not built from
                // the other.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW_NAME
        {
            get
            {
                // NEW_NAME is returned unchanged, with no counter or number appended by this
                // getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NEW_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NAMEEXISTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NAMEEXISTS
        {
            get
            {
                // NAMEEXISTS is only a message key; the getter does not check whether any name
                // exists.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NAMEEXISTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEDLG_QUESTION_FORMAT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEDLG_QUESTION_FORMAT
        {
            get
            {
                // Despite the FORMAT suffix, this getter calls no string formatting; the caller
                // must pass the returned pattern to a formatting routine with the values it
                // expects.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEDLG_QUESTION_FORMAT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEALL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEALL
        {
            get
            {
                // DELETEALL and DELETE, which follows, differ only by ALL, so a slip between the
                // literals loads the other label.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETEALL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETE
        {
            get
            {
                // This is the single-item delete key; it is independent of DELETEALL above.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_DELETE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PLAY
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PLAY
        {
            get
            {
                // PLAY is loaded like any other label; the getter starts no playback.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_PLAY");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP_TITLE
        {
            get
            {
                // NO_TIP_TITLE and NO_TIP form a title and body pair; they differ only by the
                // _TITLE ending.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP
        {
            // No field keeps this text, so every access repeats the LoadString call.
            get
            {
                // This is the body partner of NO_TIP_TITLE, loaded by its own call.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_VIRTUAL_ALBUM_NO_TIP");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_PROGRESS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_PROGRESS
        {
            get
            {
                // BACKUP_PROGRESS and RESTORE_PROGRESS are separate keys; no percentage or count
                // is inserted by either getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_PROGRESS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_PROGRESS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_PROGRESS
        {
            get
            {
                // The restore progress key mirrors the backup one by name only; each reads its own
                // entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_PROGRESS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP
        {
            get
            {
                // BACKUP here differs from BACKUP_NAME and BACKUP_INFO below; each suffix selects
                // a different resource entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE
        {
            get
            {
                // RESTORE likewise has separate _NAME and _INFO variants further down in this
                // group.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_RESULT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_RESULT
        {
            get
            {
                // RESULT is returned without substitution; any outcome details must be merged in
                // by the caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_RESULT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_CANCEL_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_CANCEL_NAME
        {
            get
            {
                // CANCEL_NAME, BACK_NAME, NEXT_NAME and BROWSE_NAME form a set of button-style
                // keys in the BACKUPRESTORE group, separate from the APPLICATION_ keys.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_CANCEL_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BACK_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BACK_NAME
        {
            get
            {
                // BACK_NAME is independent of IDS_SYNCPLUGIN_APPLICATION_BACK, so changing one
                // entry leaves the other text as it was.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BACK_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_NEXT_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_NEXT_NAME
        {
            get
            {
                // NEXT_NAME is independent of IDS_SYNCPLUGIN_APPLICATION_NEXT in the same way.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_NEXT_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BROWSE_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BROWSE_NAME
        {
            get
            {
                // BROWSE_NAME is separate from IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_BROWSE; the two
                // browse texts are maintained apart.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BROWSE_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_NAME
        {
            get
            {
                // BACKUP_NAME and BACKUP_INFO are a name and info pair; this getter returns only
                // the name.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_INFO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_INFO
        {
            get
            {
                // The INFO text comes back as loaded; no sizes or dates are added here.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_BACKUP_INFO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_NAME
        {
            get
            {
                // RESTORE_NAME pairs with RESTORE_INFO below in the same way BACKUP_NAME pairs
                // with BACKUP_INFO.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_INFO
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_INFO
        {
            get
            {
                // This is the info partner of RESTORE_NAME, loaded by its own independent call.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_RESTORE_INFO");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_WINDOWTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_WINDOWTITLE
        {
            get
            {
                // SELECTOPR is used as it stands; its WINDOWTITLE and DESCRIPTION keys are the
                // only two in that subgroup.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_WINDOWTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_DESCRIPTION
        {
            get
            {
                // The description key is read independently of the window title above it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTOPR_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_WINDOWTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_WINDOWTITLE
        {
            get
            {
                // The ENTERNAME subgroup has four keys: WINDOWTITLE, TITLE, DESCRIPTION and
                // CONTENT_BACKUPNAME.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_WINDOWTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_TITLE
        {
            get
            {
                // TITLE and WINDOWTITLE are different keys; a slip that drops WINDOW loads this
                // entry instead of the window title.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_DESCRIPTION
        {
            get
            {
                // The description is returned unformatted, like every other value from this class.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_CONTENT_BACKUPNAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_CONTENT_BACKUPNAME
        {
            get
            {
                // CONTENT_BACKUPNAME is a label key; the getter does not supply or validate any
                // backup name.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_ENTERNAME_CONTENT_BACKUPNAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_WINDOWTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_WINDOWTITLE
        {
            get
            {
                // SELECTTARGET repeats the WINDOWTITLE, TITLE and DESCRIPTION pattern and adds two
                // CONTENT keys.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_WINDOWTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_TITLE
        {
            get
            {
                // As in the other subgroups, the TITLE key is separate from the WINDOWTITLE key
                // just above.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_DESCRIPTION
        {
            get
            {
                // This description is loaded on its own; it does not include the target labels
                // that follow.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_MYCOMPUTER
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_MYCOMPUTER
        {
            get
            {
                // CONTENT_MYCOMPUTER and CONTENT_PHONESD are the two target labels; the getter
                // does not check which targets are available.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_MYCOMPUTER");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_PHONESD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_PHONESD
        {
            get
            {
                // PHONESD is used as it stands; the getter returns the label without checking for
                // any storage card.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTTARGET_CONTENT_PHONESD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_WINDOWTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_WINDOWTITLE
        {
            get
            {
                // SCANFILE has just the three-key window title, title and description pattern.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_WINDOWTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_TITLE
        {
            get
            {
                // SCANFILE_TITLE is loaded independently and does not trigger any scan.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_DESCRIPTION
        {
            get
            {
                // The scan description is returned as is, with no file count inserted.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SCANFILE_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_WINDOWTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_WINDOWTITLE
        {
            get
            {
                // SELECTITEM follows the same pattern as SELECTTARGET, with two radio button keys
                // in place of the target labels.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_WINDOWTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_TITLE
        {
            get
            {
                // This is the TITLE key of SELECTITEM, distinct from its WINDOWTITLE key above.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_DESCRIPTION
        {
            get
            {
                // The description for SELECTITEM is loaded by its own call and stands alone.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_FIRST_RADIOBUTTON
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_FIRST_RADIOBUTTON
        {
            get
            {
                // FIRST_RADIOBUTTON and SECOND_RADIOBUTTON are ordered by name only; the getters
                // do not set which option is selected.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_FIRST_RADIOBUTTON");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_SECOND_RADIOBUTTON
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_SECOND_RADIOBUTTON
        {
            get
            {
                // This is the second option label; it shares its suffix with a SELECTHANDLERS key
                // further down but has a different key.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTITEM_CONTENT_SECOND_RADIOBUTTON");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_WINDOWTITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_WINDOWTITLE
        {
            get
            {
                // SELECTHANDLERS repeats the SELECTITEM shape: window title, title, description
                // and two radio button keys.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_WINDOWTITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_TITLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_TITLE
        {
            get
            {
                // The SELECTHANDLERS title is looked up on its own, just as the title keys of the
                // other subgroups are.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_TITLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_DESCRIPTION
        {
            get
            {
                // This description key is independent of SELECTITEM_DESCRIPTION despite the
                // parallel naming.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON
        {
            get
            {
                // SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON differs from the SELECTITEM key of the
                // same ending; the group segment keeps them apart.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_FIRST_RADIOBUTTON");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_SECOND_RADIOBUTTON
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_SECOND_RADIOBUTTON
        {
            // Each access here calls LoadString again; nothing is stored between reads.
            get
            {
                // This is the second SELECTHANDLERS option label, separate from the second
                // SELECTITEM option.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_SELECTHANDLERS_CONTENT_SECOND_RADIOBUTTON");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_UNKNOWN
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_UNKNOWN
        {
            get
            {
                // BACKUPRESTORE_UNKNOWN starts the backup result keys and is separate from
                // IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_UNKNOWN");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_CANCELLED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_CANCELLED
        {
            get
            {
                // This backup CANCELLED key and the SYNCRESULT one carry the same suffix but are
                // different entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_CANCELLED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_DEVICESPACEFULL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_DEVICESPACEFULL
        {
            get
            {
                // DEVICESPACEFULL appears here as well as under SYNCRESULT; only the group segment
                // selects which entry is read.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_DEVICESPACEFULL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_PCDISKFULL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_PCDISKFULL
        {
            get
            {
                // PCDISKFULL is this group's key for the computer-side case; the SYNCRESULT group
                // names its key COMPUTERSPACEFULL.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_PCDISKFULL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_DISCONNECTED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_DISCONNECTED
        {
            get
            {
                // DISCONNECTED appears only in the BACKUPRESTORE group; the getter does not check
                // any connection state.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_DISCONNECTED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_FILEINVALID
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_FILEINVALID
        {
            get
            {
                // FILEINVALID is returned as a fixed message; no file name is added here.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_FILEINVALID");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_PATHTOOLONG
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_PATHTOOLONG
        {
            get
            {
                // PATHTOOLONG is only a message key; the getter performs no path length check.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_PATHTOOLONG");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_MOUNTED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_MOUNTED
        {
            get
            {
                // This MOUNTED key is separate from IDS_SYNCPLUGIN_SYNCWARNING_MOUNTED, so backup
                // and sync can word the case differently.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_MOUNTED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_WARNING
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_WARNING
        {
            get
            {
                // WARNING is a single generic key in this group, loaded like every other key.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_WARNING");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_BACKUPRESTORE_INCOMPATIBLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_BACKUPRESTORE_INCOMPATIBLE
        {
            get
            {
                // INCOMPATIBLE ends the BACKUPRESTORE run; the getter makes no compatibility
                // check.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_BACKUPRESTORE_INCOMPATIBLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_PC_SHARE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_PC_SHARE
        {
            get
            {
                // OPTIONDLG_PC_SHARE uses an underscore inside PC_SHARE, while the next key writes
                // PCSHARE as one word; both spellings must stay as written.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_PC_SHARE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_PCSHARE_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_PCSHARE_DESCRIPTION
        {
            get
            {
                // This key writes PCSHARE with no underscore, unlike the key above; it also
                // differs from IDS_SYNCPLUGIN_PCSHARE_SYNC_DESCRIPTION.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_PCSHARE_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_ENABLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_ENABLE
        {
            get
            {
                // ENABLE and DISABLE under OPTIONDLG are independent of the PCSHARE_DISABLE keys
                // earlier in the class.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_ENABLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_DISABLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_DISABLE
        {
            get
            {
                // This is the DISABLE label for the options keys; it does not load the
                // PCSHARE_DISABLE caption or content.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_DISABLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER
        {
            get
            {
                // SYNCFOLDER begins a three-key run: the plain key, _DESCRIPTION and _BROWSE.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_DESCRIPTION
        {
            get
            {
                // The description is returned as is; no folder path is inserted by this getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_BROWSE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_BROWSE
        {
            get
            {
                // SYNCFOLDER_BROWSE is a label key only; the getter opens no folder picker.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_OPTIONDLG_SYNCFOLDER_BROWSE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_FIRST_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_FIRST_DESCRIPTION
        {
            get
            {
                // PCSHARE_FIRST_DESCRIPTION and PCSHARE_SECOND_DESCRIPTION follow the numbered
                // pattern of the CLOUD descriptions but are separate entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_FIRST_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_SECOND_DESCRIPTION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_SECOND_DESCRIPTION
        {
            get
            {
                // This is the second numbered PCSHARE description; the getters never join the two
                // texts.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_SECOND_DESCRIPTION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_PCSHARE_CURRENTACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_PCSHARE_CURRENTACCOUNT
        {
            get
            {
                // CURRENTACCOUNT is returned without any account name filled in; the caller must
                // add it if one is shown.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_PCSHARE_CURRENTACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_ITEM
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_ITEM
        {
            get
            {
                // ITEM is a short generic key with no group segment; the getter takes no count, so
                // any plural handling belongs to the caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_ITEM");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_APPLICATION_CANCEL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_APPLICATION_CANCEL
        {
            get
            {
                // APPLICATION_CANCEL, _BACK and _NEXT are a set separate from the BACKUPRESTORE
                // _NAME keys with similar suffixes.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_APPLICATION_CANCEL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_APPLICATION_BACK
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_APPLICATION_BACK
        {
            get
            {
                // APPLICATION_BACK is loaded independently of BACKUPRESTORE_BACK_NAME.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_APPLICATION_BACK");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_APPLICATION_NEXT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_APPLICATION_NEXT
        {
            get
            {
                // APPLICATION_NEXT is loaded independently of BACKUPRESTORE_NEXT_NAME.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_APPLICATION_NEXT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_DASHBOARD_SIGN_IN
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_DASHBOARD_SIGN_IN
        {
            get
            {
                // SIGN_IN and SIGN_OUT differ only in the last word, so a slip between them swaps
                // the two labels without any error from this class.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_DASHBOARD_SIGN_IN");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_DASHBOARD_SIGN_OUT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_DASHBOARD_SIGN_OUT
        {
            get
            {
                // SIGN_OUT is the counterpart of SIGN_IN; the getter does not sign anyone out.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_DASHBOARD_SIGN_OUT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_DASHBOARD_PLEASE_SIGN_IN
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_DASHBOARD_PLEASE_SIGN_IN
        {
            get
            {
                // PLEASE_SIGN_IN is a separate key from SIGN_IN, even though it contains it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_DASHBOARD_PLEASE_SIGN_IN");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_ENTER_YOUR_ACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_ENTER_YOUR_ACCOUNT
        {
            get
            {
                // This is the first WIZARD key; the group runs to the end of the class and uses
                // underscores between words.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_ENTER_YOUR_ACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_EMAIL_ADDRESS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_EMAIL_ADDRESS
        {
            get
            {
                // WIZARD_EMAIL_ADDRESS contains an underscore that
                // IDS_SYNCPLUGIN_CLOUD_EMAILADDRESS lacks; the two are different entries.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_EMAIL_ADDRESS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_PASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_PASSWORD
        {
            get
            {
                // WIZARD_PASSWORD is separate from CLOUD_PASSWORD and from the VERIFY_ and INPUT_
                // password keys below.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_PASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_CREATE_NEW_ACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_CREATE_NEW_ACCOUNT
        {
            get
            {
                // CREATE_NEW_ACCOUNT differs from CREATE_ACOUNT and TITLE_CREATE_YOUR_ACCOUNT
                // later in this group; each is its own entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_CREATE_NEW_ACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_LOGIN
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_LOGIN
        {
            get
            {
                // WIZARD_LOGIN is separate from CLOUD_LOGIN and from LOGIN_YOUR_ACCOUNT at the end
                // of the class.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_LOGIN");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_VERIFY_EMAIL_ADDRESS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_VERIFY_EMAIL_ADDRESS
        {
            get
            {
                // VERIFY_EMAIL_ADDRESS is a label key only; the getter does not compare any
                // addresses.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_VERIFY_EMAIL_ADDRESS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_USERNAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_USERNAME
        {
            get
            {
                // USERNAME is the base of several keys (_LENGTH, _EXISTS, _BEGINS, _ALLOWED); each
                // suffix selects a different entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_USERNAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_VERIFY_PASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_VERIFY_PASSWORD
        {
            get
            {
                // VERIFY_PASSWORD is a label key only; no password comparison is made here.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_VERIFY_PASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_VERIFY_CODE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_VERIFY_CODE
        {
            get
            {
                // VERIFY_CODE is distinct from ENTER_A_CORRECT_VERIFY_CODE, which is a separate
                // message entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_VERIFY_CODE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL
        {
            get
            {
                // This message key carries no validation logic; the getter returns the text
                // whether or not any address is valid.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_ENTER_A_CORRECT_VERIFY_CODE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_ENTER_A_CORRECT_VERIFY_CODE
        {
            get
            {
                // The message is returned as loaded; whether it is shown is decided entirely
                // outside this class.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_ENTER_A_CORRECT_VERIFY_CODE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_TWO_EMAILS_NOT_MATCH
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_TWO_EMAILS_NOT_MATCH
        {
            get
            {
                // TWO_EMAILS_NOT_MATCH and TWO_PASSWORDS_NOT_MATCH differ only in EMAILS versus
                // PASSWORDS, so a slip swaps the messages.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_TWO_EMAILS_NOT_MATCH");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_USERNAME_LENGTH
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_USERNAME_LENGTH
        {
            get
            {
                // The key mentions LENGTH, but no limit is computed or inserted here; any numbers
                // in the message come from the resource entry or the caller.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_USERNAME_LENGTH");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_PASSWORD_LENGTH
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_PASSWORD_LENGTH
        {
            get
            {
                // PASSWORD_LENGTH works like USERNAME_LENGTH: the getter checks no length and
                // returns the text unchanged.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_PASSWORD_LENGTH");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_TWO_PASSWORDS_NOT_MATCH
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_TWO_PASSWORDS_NOT_MATCH
        {
            get
            {
                // This is the password partner of TWO_EMAILS_NOT_MATCH, loaded by its own
                // independent call.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_TWO_PASSWORDS_NOT_MATCH");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_INVALID_EMAIL_OR_PASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_INVALID_EMAIL_OR_PASSWORD
        {
            get
            {
                // INVALID_EMAIL_OR_PASSWORD is one combined key; the getter does not tell the two
                // cases apart.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_INVALID_EMAIL_OR_PASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_NETWORK_UNAVAILABLE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_NETWORK_UNAVAILABLE
        {
            get
            {
                // NETWORK_UNAVAILABLE is a fixed message; no network state is checked by this
                // getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_NETWORK_UNAVAILABLE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_USER_IS_NOT_ACTIVATED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_USER_IS_NOT_ACTIVATED
        {
            get
            {
                // USER_IS_NOT_ACTIVATED is returned as plain text; the getter does not query any
                // account status.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_USER_IS_NOT_ACTIVATED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_INPUT_YOUR_PASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_INPUT_YOUR_PASSWORD
        {
            get
            {
                // INPUT_YOUR_PASSWORD and INPUT_A_VALID_PASSWORD, which follows, are distinct keys
                // despite their shared start.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_INPUT_YOUR_PASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_INPUT_A_VALID_PASSWORD
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_INPUT_A_VALID_PASSWORD
        {
            get
            {
                // This key differs from INPUT_YOUR_PASSWORD above after the INPUT_ part; each
                // getter reads only its own entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_INPUT_A_VALID_PASSWORD");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_USERNAME_EXISTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_USERNAME_EXISTS
        {
            get
            {
                // USERNAME_EXISTS and EMAIL_EXISTS share the _EXISTS suffix but are separate
                // entries, and neither getter checks existence.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_USERNAME_EXISTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_USERNAME_BEGINS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_USERNAME_BEGINS
        {
            get
            {
                // USERNAME_BEGINS is used as it stands; no rule about user names is applied in
                // this getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_USERNAME_BEGINS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_USERNAME_ALLOWED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_USERNAME_ALLOWED
        {
            get
            {
                // USERNAME_ALLOWED returns text only; the getter does not test any characters.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_USERNAME_ALLOWED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_EMAIL_EXISTS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_EMAIL_EXISTS
        {
            get
            {
                // EMAIL_EXISTS is the address counterpart of USERNAME_EXISTS; both are looked up
                // the same way.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_EMAIL_EXISTS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_REFRESH
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_REFRESH
        {
            get
            {
                // REFRESH is a label key; reading it triggers nothing beyond the LoadString call.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_REFRESH");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_CREATE_ACOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_CREATE_ACOUNT
        {
            get
            {
                // CREATE_ACOUNT is used exactly as written; the literal must match the resource
                // entry character for character, and it is a different key from
                // CREATE_NEW_ACCOUNT.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_CREATE_ACOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_PERSONAL_DATA
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_PERSONAL_DATA
        {
            get
            {
                // PERSONAL_DATA is a label key; no personal data passes through this getter.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_PERSONAL_DATA");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_COUNTRY_REGION
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_COUNTRY_REGION
        {
            get
            {
                // COUNTRY_REGION returns a single label; no list of countries or regions is
                // produced here.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_COUNTRY_REGION");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_FIRST_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_FIRST_NAME
        {
            get
            {
                // FIRST_NAME and LAST_NAME differ only in the first word of the key and are loaded
                // separately.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_FIRST_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_LAST_NAME
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_LAST_NAME
        {
            get
            {
                // This is the LAST_NAME partner of FIRST_NAME, with its own entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_LAST_NAME");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_SUBSCRIBE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_SUBSCRIBE
        {
            get
            {
                // SUBSCRIBE is a label only; the getter records no choice.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_SUBSCRIBE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_NEWSLETTER_LANGUAGE
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_NEWSLETTER_LANGUAGE
        {
            get
            {
                // NEWSLETTER_LANGUAGE is a label; the language used to load it is whatever
                // LoadString applies, and this getter passes no culture of its own.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_NEWSLETTER_LANGUAGE");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_ACCOUNT_CREATED
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_ACCOUNT_CREATED
        {
            get
            {
                // ACCOUNT_CREATED is returned as loaded, with no account details filled in.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_ACCOUNT_CREATED");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_CONFIRMATION_BEEN_SENT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_CONFIRMATION_BEEN_SENT
        {
            get
            {
                // CONFIRMATION_BEEN_SENT carries no address; if one is shown, the caller must
                // supply it.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_CONFIRMATION_BEEN_SENT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_FOLLOW_THE_INSTRUCTIONS
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_FOLLOW_THE_INSTRUCTIONS
        {
            get
            {
                // FOLLOW_THE_INSTRUCTIONS is a separate key from CONFIRMATION_BEEN_SENT; the
                // getters do not join the two texts.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_FOLLOW_THE_INSTRUCTIONS");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_VALIDATE_YOUR_ACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_VALIDATE_YOUR_ACCOUNT
        {
            get
            {
                // VALIDATE_YOUR_ACCOUNT and ACTIVATE_YOUR_ACCOUNT differ only in their first word,
                // so a slip between them loads the other entry.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_VALIDATE_YOUR_ACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_ACTIVATE_YOUR_ACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_ACTIVATE_YOUR_ACCOUNT
        {
            get
            {
                // This is the ACTIVATE partner of VALIDATE_YOUR_ACCOUNT, loaded independently.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_ACTIVATE_YOUR_ACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_TITLE_CREATE_YOUR_ACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_TITLE_CREATE_YOUR_ACCOUNT
        {
            get
            {
                // TITLE_CREATE_YOUR_ACCOUNT puts TITLE first, which sets it apart from
                // CREATE_NEW_ACCOUNT and CREATE_ACOUNT.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_TITLE_CREATE_YOUR_ACCOUNT");
            }
        }

        /// <summary>
        /// Gets a string for IDS_SYNCPLUGIN_WIZARD_LOGIN_YOUR_ACCOUNT
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SYNCPLUGIN_WIZARD_LOGIN_YOUR_ACCOUNT
        {
            // Like every other getter, this last one keeps no state, so reading it has no effect
            // on any other property.
            get
            {
                // LOGIN_YOUR_ACCOUNT is the last key in the class; adding another text means
                // adding a resource entry and a property with the same key-equals-name pattern.
                return StringLoader.LoadString("IDS_SYNCPLUGIN_WIZARD_LOGIN_YOUR_ACCOUNT");
            }
        }
    }
}
