#define CODE_ANALYSIS
#pragma warning disable 1591

namespace MiniHub.Resources {
    internal static class Strings {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_IMAGE_VIDEO {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_IMAGE_VIDEO");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_IMAGE {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_IMAGE");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_VIDEO {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_VIDEO");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_IMAGES {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_IMAGES");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_VIDEOS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_VIDEOS");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MUSIC {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MUSIC");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MOVIES {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MOVIES");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DAY {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_DAY");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DAYS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_DAYS");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MENUPANE_TIME {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MENUPANE_TIME");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MENUPANE_FACES {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MENUPANE_FACES");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MENUPANE_TAGS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MENUPANE_TAGS");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MENUPANE_TAGS_ALTERNATIVE {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MENUPANE_TAGS_ALTERNATIVE");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_FACES_ONLY_TOOLTIP {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_FACES_ONLY_TOOLTIP");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_FULLFOTO_TOOLTIP {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_FULLFOTO_TOOLTIP");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MARKED {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MARKED");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SMART_ALBUM_RECENTLY_ADDED_TITLE {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_SMART_ALBUM_RECENTLY_ADDED_TITLE");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SMART_ALBUM_RECENTLY_MODIFIED_TITLE {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_SMART_ALBUM_RECENTLY_MODIFIED_TITLE");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SMART_ALBUM_RATED {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_SMART_ALBUM_RATED");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SMART_ALBUM_RECENTLY_PLAYED {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_SMART_ALBUM_RECENTLY_PLAYED");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_LAST_FOUR_WEEKS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_LAST_FOUR_WEEKS");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_LAST_TWO_WEEKS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_LAST_TWO_WEEKS");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_LAST_WEEK {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_LAST_WEEK");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_MEDIAITEM_FILTERBY_TOOLTIP {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_MEDIAITEM_FILTERBY_TOOLTIP");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_PLAYLISTS_TITLE {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLAYLISTS_TITLE");
            }
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EXTERNALPLAYLIST_OPTIONDLG_EXTERNAL_PLAYLIST {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EXTERNALPLAYLIST_OPTIONDLG_EXTERNAL_PLAYLIST");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_TAG_NAME {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_TAG_NAME");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_CLEAR_SELECTION {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_CLEAR_SELECTION");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_RESULTS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_RESULTS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_ALL_CONTAINT_ITEMS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_ALL_CONTAINT_ITEMS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_AND {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_AND");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_NOT_CONTAINT_ITEMS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_NOT_CONTAINT_ITEMS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_FROM_SEARCH {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_FROM_SEARCH");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_IN_SEARCH_RESULTS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_IN_SEARCH_RESULTS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_TAGS_FROM_SEARCH_RESULTS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_TAGS_FROM_SEARCH_RESULTS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_INCLUDE_FOLDERS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_INCLUDE_FOLDERS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_SEARCH_RESULTS_INFO {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_SEARCH_RESULTS_INFO");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_ALBUM {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_ALBUM");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_PLAYLIST {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_PLAYLIST");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_NAMED_PERSON {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_NAMED_PERSON");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_SMART_ALBUM {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_SMART_ALBUM");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_SMART_PLAYLIST {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_SMART_PLAYLIST");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_TAGS {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_TAGS");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_PERSON_GROUP {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_PERSON_GROUP");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EMPTY_ITEMS_MARKED {
            get {
                return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_EMPTY_ITEMS_MARKED");
            }
        }

    }
}
#pragma warning restore 1591
