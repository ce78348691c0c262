namespace MiniHub.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase, global::Elnolin.Sdk.ViewModels.ICoreSettings, global::System.ComponentModel.INotifyPropertyChanged {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImageVideoBrowsingViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["ImageVideoBrowsingViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["ImageVideoBrowsingViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        /// <summary>
        /// Максимальный размер файла при редактировании фотографии
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("18000000")]
        public int ImageEditMaxSize {
            get {
                return ((int)(this["ImageEditMaxSize"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MusicBrowsingViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["MusicBrowsingViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["MusicBrowsingViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MovieBrowsingViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["MovieBrowsingViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["MovieBrowsingViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VideoBrowsingViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["VideoBrowsingViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["VideoBrowsingViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImageVideoSearchViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["ImageVideoSearchViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["ImageVideoSearchViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VideoSearchViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["VideoSearchViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["VideoSearchViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MusicSearchViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["MusicSearchViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["MusicSearchViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("75")]
        public double ThumbnailSize {
            get {
                return ((double)(this["ThumbnailSize"]));
            }
            set {
                this["ThumbnailSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImageGroupingBrowsingViewModel_MediaItemGroupingMode {
            get {
                return ((string)(this["ImageGroupingBrowsingViewModel_MediaItemGroupingMode"]));
            }
            set {
                this["ImageGroupingBrowsingViewModel_MediaItemGroupingMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Last4Weeks")]
        public global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode SmartAlbumRecentlyAdded {
            get {
                return ((global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode)(this["SmartAlbumRecentlyAdded"]));
            }
            set {
                this["SmartAlbumRecentlyAdded"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Last4Weeks")]
        public global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode SmartAlbumRecentlyModified {
            get {
                return ((global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode)(this["SmartAlbumRecentlyModified"]));
            }
            set {
                this["SmartAlbumRecentlyModified"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Only")]
        public global::MiniHub.ViewModels.SmartAlbumStarLevel SmartAlbumStarLevel {
            get {
                return ((global::MiniHub.ViewModels.SmartAlbumStarLevel)(this["SmartAlbumStarLevel"]));
            }
            set {
                this["SmartAlbumStarLevel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SmartAlbumRatedStars {
            get {
                return ((int)(this["SmartAlbumRatedStars"]));
            }
            set {
                this["SmartAlbumRatedStars"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Last4Weeks")]
        public global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode MusicSmartAlbumRecentlyAdded {
            get {
                return ((global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode)(this["MusicSmartAlbumRecentlyAdded"]));
            }
            set {
                this["MusicSmartAlbumRecentlyAdded"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Last4Weeks")]
        public global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode MusicSmartAlbumRecentlyPlayed {
            get {
                return ((global::MiniHub.ViewModels.RecentlySmartAlbumGroupingMode)(this["MusicSmartAlbumRecentlyPlayed"]));
            }
            set {
                this["MusicSmartAlbumRecentlyPlayed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Only")]
        public global::MiniHub.ViewModels.SmartAlbumStarLevel MusicSmartAlbumStarLevel {
            get {
                return ((global::MiniHub.ViewModels.SmartAlbumStarLevel)(this["MusicSmartAlbumStarLevel"]));
            }
            set {
                this["MusicSmartAlbumStarLevel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MusicSmartAlbumRatedStars {
            get {
                return ((int)(this["MusicSmartAlbumRatedStars"]));
            }
            set {
                this["MusicSmartAlbumRatedStars"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ImageVideoBrowsingViewModel_IsDayGrouping {
            get {
                return ((bool)(this["ImageVideoBrowsingViewModel_IsDayGrouping"]));
            }
            set {
                this["ImageVideoBrowsingViewModel_IsDayGrouping"] = value;
            }
        }

        /// <summary>
        /// Определяет, показывать или нет стартовую страницу
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowStartPage {
            get {
                return ((bool)(this["ShowStartPage"]));
            }
            set {
                this["ShowStartPage"] = value;
            }
        }

        [global::System.ComponentModel.Composition.Export]
        private static global::Elnolin.Sdk.ViewModels.ICoreSettings DefaultInstanceExport
        {
            get
            {
                return Settings.Default;
            }
        }


        public Settings()
        {
            Elnolin.Sdk.Properties.CommonSettings.Instance.PropertyChanged += (sender, e) =>
                                                                                {
                                                                                    OnPropertyChanged(this, e);
                                                                                };
        }

        #region ICoreSettings Members

        /// <summary>
        /// See ICoreSettings.AreExternalPlaylistsVisible.
        /// </summary>
        public bool AreExternalPlaylistsVisible
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.AreExternalPlaylistsVisible;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.AreExternalPlaylistsVisible = value;
            }
        }

        public bool HideOfflineFiles
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.HideOfflineFiles;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.HideOfflineFiles = value;
            }
        }

        public global::Elnolin.Sdk.ViewModels.ScrollBarMode ScrollBarMode
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.ScrollBarMode;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.ScrollBarMode = value;
            }
        }

        public bool IsPhotoVideoMarkedAvailable
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.IsPhotoVideoMarkedAvailable;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.IsPhotoVideoMarkedAvailable = value;
            }
        }

        public bool IsMusicMarkedAvailable
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicMarkedAvailable;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicMarkedAvailable = value;
            }
        }

        public bool IsMusicRatedAvailable
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicRatedAvailable;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicRatedAvailable = value;
            }
        }

        public bool IsMusicRecentlyAddedAvailable
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicRecentlyAddedAvailable;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicRecentlyAddedAvailable = value;
            }
        }

        public bool IsMusicRecentlyPlayedAvailable
        {
            get
            {
                return Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicRecentlyPlayedAvailable;
            }
            set
            {
                Elnolin.Sdk.Properties.CommonSettings.Instance.IsMusicRecentlyPlayedAvailable = value;
            }
        }

        public void OnExit()
        {
            Elnolin.Sdk.Properties.CommonSettings.Instance.OnExit();
        }

        public override void Save()
        {
            base.Save();
            Elnolin.Sdk.Properties.CommonSettings.Instance.Save();
        }

        #endregion
    }
}
