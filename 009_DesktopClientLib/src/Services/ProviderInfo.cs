namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    public class ProviderInfo : object, System.ComponentModel.INotifyPropertyChanged {
        private ParcelableCreator cREATORField;
        
        private string authorityField;
        
        private string writePermissionField;
        
        private PatternMatcher[] uriPermissionPatternsField;
        
        private string readPermissionField;
        
        private PathPermission[] pathPermissionsField;
        
        private bool multiprocessField;
        
        private bool multiprocessFieldSpecified;
        
        private bool isSyncableField;
        
        private bool isSyncableFieldSpecified;
        
        private int initOrderField;
        
        private bool initOrderFieldSpecified;
        
        private bool grantUriPermissionsField;
        
        private bool grantUriPermissionsFieldSpecified;
        
        private int cONTENTS_FILE_DESCRIPTORField;
        
        private bool cONTENTS_FILE_DESCRIPTORFieldSpecified;
        
        private int pARCELABLE_WRITE_RETURN_VALUEField;
        
        private bool pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;
        
        private ApplicationInfo applicationInfoField;
        
        private string processNameField;
        
        private bool enabledField;
        
        private bool enabledFieldSpecified;
        
        private bool exportedField;
        
        private bool exportedFieldSpecified;
        
        private int descriptionResField;
        
        private bool descriptionResFieldSpecified;
        
        private string packageNameField;
        
        private string nonLocalizedLabelField;
        
        private Bundle metaDataField;
        
        private string nameField;
        
        private int labelResField;
        
        private bool labelResFieldSpecified;
        
        private int iconField;
        
        private bool iconFieldSpecified;
        
        public ParcelableCreator CREATOR {
            get {
                return this.cREATORField;
            }
            set {
                this.cREATORField = value;
                this.RaisePropertyChanged("CREATOR");
            }
        }
        
        public string authority {
            get {
                return this.authorityField;
            }
            set {
                this.authorityField = value;
                this.RaisePropertyChanged("authority");
            }
        }
        
        public string writePermission {
            get {
                return this.writePermissionField;
            }
            set {
                this.writePermissionField = value;
                this.RaisePropertyChanged("writePermission");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PatternMatcher[] uriPermissionPatterns {
            get {
                return this.uriPermissionPatternsField;
            }
            set {
                this.uriPermissionPatternsField = value;
                this.RaisePropertyChanged("uriPermissionPatterns");
            }
        }
        
        public string readPermission {
            get {
                return this.readPermissionField;
            }
            set {
                this.readPermissionField = value;
                this.RaisePropertyChanged("readPermission");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PathPermission[] pathPermissions {
            get {
                return this.pathPermissionsField;
            }
            set {
                this.pathPermissionsField = value;
                this.RaisePropertyChanged("pathPermissions");
            }
        }
        
        public bool multiprocess {
            get {
                return this.multiprocessField;
            }
            set {
                this.multiprocessField = value;
                this.RaisePropertyChanged("multiprocess");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool multiprocessSpecified {
            get {
                return this.multiprocessFieldSpecified;
            }
            set {
                this.multiprocessFieldSpecified = value;
                this.RaisePropertyChanged("multiprocessSpecified");
            }
        }
        
        public bool isSyncable {
            get {
                return this.isSyncableField;
            }
            set {
                this.isSyncableField = value;
                this.RaisePropertyChanged("isSyncable");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isSyncableSpecified {
            get {
                return this.isSyncableFieldSpecified;
            }
            set {
                this.isSyncableFieldSpecified = value;
                this.RaisePropertyChanged("isSyncableSpecified");
            }
        }
        
        public int initOrder {
            get {
                return this.initOrderField;
            }
            set {
                this.initOrderField = value;
                this.RaisePropertyChanged("initOrder");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool initOrderSpecified {
            get {
                return this.initOrderFieldSpecified;
            }
            set {
                this.initOrderFieldSpecified = value;
                this.RaisePropertyChanged("initOrderSpecified");
            }
        }
        
        public bool grantUriPermissions {
            get {
                return this.grantUriPermissionsField;
            }
            set {
                this.grantUriPermissionsField = value;
                this.RaisePropertyChanged("grantUriPermissions");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool grantUriPermissionsSpecified {
            get {
                return this.grantUriPermissionsFieldSpecified;
            }
            set {
                this.grantUriPermissionsFieldSpecified = value;
                this.RaisePropertyChanged("grantUriPermissionsSpecified");
            }
        }
        
        public int CONTENTS_FILE_DESCRIPTOR {
            get {
                return this.cONTENTS_FILE_DESCRIPTORField;
            }
            set {
                this.cONTENTS_FILE_DESCRIPTORField = value;
                this.RaisePropertyChanged("CONTENTS_FILE_DESCRIPTOR");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONTENTS_FILE_DESCRIPTORSpecified {
            get {
                return this.cONTENTS_FILE_DESCRIPTORFieldSpecified;
            }
            set {
                this.cONTENTS_FILE_DESCRIPTORFieldSpecified = value;
                this.RaisePropertyChanged("CONTENTS_FILE_DESCRIPTORSpecified");
            }
        }
        
        public int PARCELABLE_WRITE_RETURN_VALUE {
            get {
                return this.pARCELABLE_WRITE_RETURN_VALUEField;
            }
            set {
                this.pARCELABLE_WRITE_RETURN_VALUEField = value;
                this.RaisePropertyChanged("PARCELABLE_WRITE_RETURN_VALUE");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PARCELABLE_WRITE_RETURN_VALUESpecified {
            get {
                return this.pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;
            }
            set {
                this.pARCELABLE_WRITE_RETURN_VALUEFieldSpecified = value;
                this.RaisePropertyChanged("PARCELABLE_WRITE_RETURN_VALUESpecified");
            }
        }
        
        public ApplicationInfo applicationInfo {
            get {
                return this.applicationInfoField;
            }
            set {
                this.applicationInfoField = value;
                this.RaisePropertyChanged("applicationInfo");
            }
        }
        
        public string processName {
            get {
                return this.processNameField;
            }
            set {
                this.processNameField = value;
                this.RaisePropertyChanged("processName");
            }
        }
        
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
                this.RaisePropertyChanged("enabled");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool enabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
                this.RaisePropertyChanged("enabledSpecified");
            }
        }
        
        public bool exported {
            get {
                return this.exportedField;
            }
            set {
                this.exportedField = value;
                this.RaisePropertyChanged("exported");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool exportedSpecified {
            get {
                return this.exportedFieldSpecified;
            }
            set {
                this.exportedFieldSpecified = value;
                this.RaisePropertyChanged("exportedSpecified");
            }
        }
        
        public int descriptionRes {
            get {
                return this.descriptionResField;
            }
            set {
                this.descriptionResField = value;
                this.RaisePropertyChanged("descriptionRes");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool descriptionResSpecified {
            get {
                return this.descriptionResFieldSpecified;
            }
            set {
                this.descriptionResFieldSpecified = value;
                this.RaisePropertyChanged("descriptionResSpecified");
            }
        }
        
        public string packageName {
            get {
                return this.packageNameField;
            }
            set {
                this.packageNameField = value;
                this.RaisePropertyChanged("packageName");
            }
        }
        
        public string nonLocalizedLabel {
            get {
                return this.nonLocalizedLabelField;
            }
            set {
                this.nonLocalizedLabelField = value;
                this.RaisePropertyChanged("nonLocalizedLabel");
            }
        }
        
        public Bundle metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
                this.RaisePropertyChanged("metaData");
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        public int labelRes {
            get {
                return this.labelResField;
            }
            set {
                this.labelResField = value;
                this.RaisePropertyChanged("labelRes");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool labelResSpecified {
            get {
                return this.labelResFieldSpecified;
            }
            set {
                this.labelResFieldSpecified = value;
                this.RaisePropertyChanged("labelResSpecified");
            }
        }
        
        public int icon {
            get {
                return this.iconField;
            }
            set {
                this.iconField = value;
                this.RaisePropertyChanged("icon");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iconSpecified {
            get {
                return this.iconFieldSpecified;
            }
            set {
                this.iconFieldSpecified = value;
                this.RaisePropertyChanged("iconSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
