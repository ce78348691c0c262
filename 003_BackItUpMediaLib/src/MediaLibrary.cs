/*
 * Exposes one shared media library that forwards watched-folder and category-extension requests to
 * an SmmWrapper. The instance is built eagerly, and its constructor creates the wrapper and the
 * category query. Additions and removals go straight to the wrapper, while WatchedFolders is only
 * filled or brought up to date when RefreshWatchedFolder runs.
 */
namespace BackItUp.MediaLib {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    public class MediaLibrary {
        /// <summary>
        ///     Returns the only instance of this class
        /// </summary>
        public static MediaLibrary Instance {
            get { return instance; }
        }

        /// <summary>
        /// Created once by the static initializer, so every caller of Instance shares the same
        /// wrapper and folder state.
        /// </summary>
        private static readonly MediaLibrary instance = new MediaLibrary();

        private SmmWrapper smmWrapper;
        private IList<WatchedFolder> watchedFolders;

        private MediaLibrary() {
            Initialize();
        }

        public bool IsW7LibraryIncluded {
            get {
                // Yields false instead of throwing when no wrapper exists.
                return this.smmWrapper != null && this.smmWrapper.IsW7LibraryIncluded;
            }
        }


        /// <summary>
        ///     Gets all available categories
        /// </summary>
        public IEnumerable<CategoryItem> Categories { get; private set; }


        /// <summary>
        ///     Returns only category items with a valid flag
        /// </summary>
        public IEnumerable<CategoryItem> ValidCategories {
            // Filters a fresh enumeration of Categories each time it is read.
            get { return this.Categories.Where(item => item.IsValid); }
        }


        /// <summary>
        ///     Gets the watched folders as ReadOnlyCollection
        /// </summary>
        public ReadOnlyCollection<WatchedFolder> WatchedFolders { get; private set; }


        /// <summary>
        ///     Adds an additional watched folder
        /// </summary>
        public void AddWatchedFolder(string folder) {
            if (this.smmWrapper != null) {
                // WatchedFolders is not changed here; call RefreshWatchedFolder afterwards to see
                // the new folder.
                this.smmWrapper.AddWatchedFolder(folder);
            }
        }


        /// <summary>
        ///     Removes the specified watched folder from the media library
        /// </summary>
        public void RemoveWatchedFolder(string folder) {
            if (this.smmWrapper != null) {
                this.smmWrapper.RemoveWatchedFolder(folder);
            }
        }

        public IEnumerable<string> GetExtensionsOfCategory(CategoryType type) {
            return this.smmWrapper.GetExtensionsOfCategory(type);
        }


        /// <summary>
        ///     Refreshes the watched folders
        /// </summary>
        public void RefreshWatchedFolder() {
            var watchedTemp = this.smmWrapper.GetWatchedFolders();
            // The list is replaced rather than edited, so a ReadOnlyCollection handed out earlier
            // keeps showing the old folders.
            this.watchedFolders = watchedTemp.Select(item => new WatchedFolder(item)).ToList();
            this.WatchedFolders = new ReadOnlyCollection<WatchedFolder>(this.watchedFolders);
        }

        private void Initialize() {
            this.smmWrapper = new SmmWrapper();

            // Deferred query: each enumeration builds new CategoryItem objects and checks them
            // again, so setting IsValid on one item does not carry over to the next enumeration.
            this.Categories = Enum.GetValues(typeof (CategoryType)).Cast<CategoryType>().Select(type => CheckCategory(new CategoryItem(type)));
        }


        private CategoryItem CheckCategory(CategoryItem category) {
            // Pictures, Music and Videos are marked valid; every other CategoryType value is
            // invalid.
            switch (category.Category) {
                case CategoryType.Pictures:
                case CategoryType.Music:
                case CategoryType.Videos:
                    category.IsValid = true;
                    break;
                default:
                    category.IsValid = false;
                    break;
            }

            return category;
        }
    }
}
