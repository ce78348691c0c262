/*
 * Holds string constants whose values are identical to their own names, such as IDS_IMAGE =
 * "IDS_IMAGE". They are keys of the same IDS_ form that RecentlySmartAlbumGroupingMode passes to
 * LocalizableDescription, so the value, not the constant's name, is what a lookup sees. Changing a
 * value changes the key it refers to, while renaming only the constant does not.
 */
namespace MiniHub.Resources
{
    /// <summary>
    /// Static and internal: only constants, usable solely inside this assembly.
    /// </summary>
    internal static class StringId
    {
        public const string IDS_IMAGE_VIDEO = "IDS_IMAGE_VIDEO";
        public const string IDS_IMAGE = "IDS_IMAGE";
        public const string IDS_VIDEO = "IDS_VIDEO";
        public const string IDS_IMAGES = "IDS_IMAGES";
        public const string IDS_VIDEOS = "IDS_VIDEOS";
        public const string IDS_MUSIC = "IDS_MUSIC";
        public const string IDS_MOVIES = "IDS_MOVIES";
        public const string IDS_DAY = "IDS_DAY";
        public const string IDS_DAYS = "IDS_DAYS";
        public const string IDS_MENUPANE_TIME = "IDS_MENUPANE_TIME";
        public const string IDS_MENUPANE_FACES = "IDS_MENUPANE_FACES";
        public const string IDS_MENUPANE_TAGS = "IDS_MENUPANE_TAGS";
        /// <summary>
        /// A second key for the tags menu pane, kept beside IDS_MENUPANE_TAGS.
        /// </summary>
        public const string IDS_MENUPANE_TAGS_ALTERNATIVE = "IDS_MENUPANE_TAGS_ALTERNATIVE";
        public const string IDS_FACES_ONLY_TOOLTIP = "IDS_FACES_ONLY_TOOLTIP";
        public const string IDS_FULLFOTO_TOOLTIP = "IDS_FULLFOTO_TOOLTIP";
        public const string IDS_MARKED = "IDS_MARKED";
        /// <summary>
        /// Long keys are split over two lines; the value is still the single name.
        /// </summary>
        public const string IDS_SMART_ALBUM_RECENTLY_ADDED_TITLE =
            "IDS_SMART_ALBUM_RECENTLY_ADDED_TITLE";

        public const string IDS_SMART_ALBUM_RECENTLY_MODIFIED_TITLE =
            "IDS_SMART_ALBUM_RECENTLY_MODIFIED_TITLE";

        public const string IDS_SMART_ALBUM_RATED = "IDS_SMART_ALBUM_RATED";
        public const string IDS_SMART_ALBUM_RECENTLY_PLAYED = "IDS_SMART_ALBUM_RECENTLY_PLAYED";
        /// <summary>
        /// These three keys match the LocalizableDescription keys on
        /// RecentlySmartAlbumGroupingMode's LastWeek, Last2Weeks and Last4Weeks members.
        /// </summary>
        public const string IDS_LAST_FOUR_WEEKS = "IDS_LAST_FOUR_WEEKS";
        public const string IDS_LAST_TWO_WEEKS = "IDS_LAST_TWO_WEEKS";
        public const string IDS_LAST_WEEK = "IDS_LAST_WEEK";
        public const string IDS_MEDIAITEM_FILTERBY_TOOLTIP = "IDS_MEDIAITEM_FILTERBY_TOOLTIP";
        public const string IDS_PLAYLISTS_TITLE = "IDS_PLAYLISTS_TITLE";

        public const string IDS_EXTERNALPLAYLIST_OPTIONDLG_EXTERNAL_PLAYLIST =
            "IDS_EXTERNALPLAYLIST_OPTIONDLG_EXTERNAL_PLAYLIST";

        public const string IDS_TAGS_TAG_NAME = "IDS_TAGS_TAG_NAME";
        public const string IDS_TAGS_CLEAR_SELECTION = "IDS_TAGS_CLEAR_SELECTION";
        public const string IDS_RESULTS = "IDS_RESULTS";
        /// <summary>
        /// The value spells CONTAINT exactly as the constant does, and a lookup uses it as written.
        /// </summary>
        public const string IDS_TAGS_ALL_CONTAINT_ITEMS = "IDS_TAGS_ALL_CONTAINT_ITEMS";
        public const string IDS_TAGS_AND = "IDS_TAGS_AND";
        public const string IDS_TAGS_NOT_CONTAINT_ITEMS = "IDS_TAGS_NOT_CONTAINT_ITEMS";
        public const string IDS_TAGS_FROM_SEARCH = "IDS_TAGS_FROM_SEARCH";
        public const string IDS_TAGS_IN_SEARCH_RESULTS = "IDS_TAGS_IN_SEARCH_RESULTS";
        public const string IDS_TAGS_FROM_SEARCH_RESULTS = "IDS_TAGS_FROM_SEARCH_RESULTS";
        public const string IDS_INCLUDE_FOLDERS = "IDS_INCLUDE_FOLDERS";
        public const string IDS_SEARCH_RESULTS_INFO = "IDS_SEARCH_RESULTS_INFO";
        /// <summary>
        /// Keys for empty-state texts, one per kind of container that can have no items.
        /// </summary>
        public const string IDS_EMPTY_ALBUM = "IDS_EMPTY_ALBUM";
        public const string IDS_EMPTY_PLAYLIST = "IDS_EMPTY_PLAYLIST";
        public const string IDS_EMPTY_NAMED_PERSON = "IDS_EMPTY_NAMED_PERSON";
        public const string IDS_EMPTY_SMART_ALBUM = "IDS_EMPTY_SMART_ALBUM";
        public const string IDS_EMPTY_SMART_PLAYLIST = "IDS_EMPTY_SMART_PLAYLIST";
        public const string IDS_EMPTY_TAGS = "IDS_EMPTY_TAGS";
        public const string IDS_EMPTY_PERSON_GROUP = "IDS_EMPTY_PERSON_GROUP";
        public const string IDS_EMPTY_ITEMS_MARKED = "IDS_EMPTY_ITEMS_MARKED";
    }
}
