namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSStructuredName : System.ComponentModel.INotifyPropertyChanged {
        
        private string sDisplayNameField;
        
        private string sFamilyNameField;
        
        private string sGivenNameField;

        private string sMiddleNameField;

        private string sPhoneticFamilyNameField;

        private string sPhoneticGivenNameField;

        private string sPhoneticMiddleNameField;

        private string sPrefixField;

        private string sSuffixField;

        private System.Nullable<long> _IDField;

        private bool _IDFieldSpecified;

        private System.Nullable<int> iDataVersionField;

        private bool iDataVersionFieldSpecified;

        private System.Nullable<int> iIsPrimaryField;

        private bool iIsPrimaryFieldSpecified;

        private System.Nullable<int> iIsSuperPrimaryField;

        private bool iIsSuperPrimaryFieldSpecified;

        private System.Nullable<long> lRawContactIdField;

        private bool lRawContactIdFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sDisplayName {
            get {
                return this.sDisplayNameField;
            }
            set {
                this.sDisplayNameField = value;
                this.RaisePropertyChanged("sDisplayName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sFamilyName {
            get {
                return this.sFamilyNameField;
            }
            set {
                this.sFamilyNameField = value;
                this.RaisePropertyChanged("sFamilyName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sGivenName {
            get {
                return this.sGivenNameField;
            }
            set {
                this.sGivenNameField = value;
                this.RaisePropertyChanged("sGivenName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sMiddleName {
            get {
                return this.sMiddleNameField;
            }
            set {
                this.sMiddleNameField = value;
                this.RaisePropertyChanged("sMiddleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sPhoneticFamilyName {
            get {
                return this.sPhoneticFamilyNameField;
            }
            set {
                this.sPhoneticFamilyNameField = value;
                this.RaisePropertyChanged("sPhoneticFamilyName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sPhoneticGivenName {
            get {
                return this.sPhoneticGivenNameField;
            }
            set {
                this.sPhoneticGivenNameField = value;
                this.RaisePropertyChanged("sPhoneticGivenName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sPhoneticMiddleName {
            get {
                return this.sPhoneticMiddleNameField;
            }
            set {
                this.sPhoneticMiddleNameField = value;
                this.RaisePropertyChanged("sPhoneticMiddleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sPrefix {
            get {
                return this.sPrefixField;
            }
            set {
                this.sPrefixField = value;
                this.RaisePropertyChanged("sPrefix");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sSuffix {
            get {
                return this.sSuffixField;
            }
            set {
                this.sSuffixField = value;
                this.RaisePropertyChanged("sSuffix");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> _ID {
            get {
                return this._IDField;
            }
            set {
                this._IDField = value;
                this.RaisePropertyChanged("_ID");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool _IDSpecified {
            get {
                return this._IDFieldSpecified;
            }
            set {
                this._IDFieldSpecified = value;
                this.RaisePropertyChanged("_IDSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> iDataVersion {
            get {
                return this.iDataVersionField;
            }
            set {
                this.iDataVersionField = value;
                this.RaisePropertyChanged("iDataVersion");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iDataVersionSpecified {
            get {
                return this.iDataVersionFieldSpecified;
            }
            set {
                this.iDataVersionFieldSpecified = value;
                this.RaisePropertyChanged("iDataVersionSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> iIsPrimary {
            get {
                return this.iIsPrimaryField;
            }
            set {
                this.iIsPrimaryField = value;
                this.RaisePropertyChanged("iIsPrimary");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iIsPrimarySpecified {
            get {
                return this.iIsPrimaryFieldSpecified;
            }
            set {
                this.iIsPrimaryFieldSpecified = value;
                this.RaisePropertyChanged("iIsPrimarySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> iIsSuperPrimary {
            get {
                return this.iIsSuperPrimaryField;
            }
            set {
                this.iIsSuperPrimaryField = value;
                this.RaisePropertyChanged("iIsSuperPrimary");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iIsSuperPrimarySpecified {
            get {
                return this.iIsSuperPrimaryFieldSpecified;
            }
            set {
                this.iIsSuperPrimaryFieldSpecified = value;
                this.RaisePropertyChanged("iIsSuperPrimarySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> lRawContactId {
            get {
                return this.lRawContactIdField;
            }
            set {
                this.lRawContactIdField = value;
                this.RaisePropertyChanged("lRawContactId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lRawContactIdSpecified {
            get {
                return this.lRawContactIdFieldSpecified;
            }
            set {
                this.lRawContactIdFieldSpecified = value;
                this.RaisePropertyChanged("lRawContactIdSpecified");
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
