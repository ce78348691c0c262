namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    public class FeatureInfo : object, System.ComponentModel.INotifyPropertyChanged {
        private ParcelableCreator cREATORField;
        
        private int fLAG_REQUIREDField;
        
        private bool fLAG_REQUIREDFieldSpecified;
        
        private int gL_ES_VERSION_UNDEFINEDField;
        
        private bool gL_ES_VERSION_UNDEFINEDFieldSpecified;
        
        private string nameField;
        
        private int flagsField;
        
        private bool flagsFieldSpecified;
        
        private int reqGlEsVersionField;
        
        private bool reqGlEsVersionFieldSpecified;
        
        private int cONTENTS_FILE_DESCRIPTORField;
        
        private bool cONTENTS_FILE_DESCRIPTORFieldSpecified;
        
        private int pARCELABLE_WRITE_RETURN_VALUEField;
        
        private bool pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;
        
        public ParcelableCreator CREATOR {
            get {
                return this.cREATORField;
            }
            set {
                this.cREATORField = value;
                this.RaisePropertyChanged("CREATOR");
            }
        }
        
        public int FLAG_REQUIRED {
            get {
                return this.fLAG_REQUIREDField;
            }
            set {
                this.fLAG_REQUIREDField = value;
                this.RaisePropertyChanged("FLAG_REQUIRED");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FLAG_REQUIREDSpecified {
            get {
                return this.fLAG_REQUIREDFieldSpecified;
            }
            set {
                this.fLAG_REQUIREDFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_REQUIREDSpecified");
            }
        }
        
        public int GL_ES_VERSION_UNDEFINED {
            get {
                return this.gL_ES_VERSION_UNDEFINEDField;
            }
            set {
                this.gL_ES_VERSION_UNDEFINEDField = value;
                this.RaisePropertyChanged("GL_ES_VERSION_UNDEFINED");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GL_ES_VERSION_UNDEFINEDSpecified {
            get {
                return this.gL_ES_VERSION_UNDEFINEDFieldSpecified;
            }
            set {
                this.gL_ES_VERSION_UNDEFINEDFieldSpecified = value;
                this.RaisePropertyChanged("GL_ES_VERSION_UNDEFINEDSpecified");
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
        
        public int flags {
            get {
                return this.flagsField;
            }
            set {
                this.flagsField = value;
                this.RaisePropertyChanged("flags");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool flagsSpecified {
            get {
                return this.flagsFieldSpecified;
            }
            set {
                this.flagsFieldSpecified = value;
                this.RaisePropertyChanged("flagsSpecified");
            }
        }
        
        public int reqGlEsVersion {
            get {
                return this.reqGlEsVersionField;
            }
            set {
                this.reqGlEsVersionField = value;
                this.RaisePropertyChanged("reqGlEsVersion");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reqGlEsVersionSpecified {
            get {
                return this.reqGlEsVersionFieldSpecified;
            }
            set {
                this.reqGlEsVersionFieldSpecified = value;
                this.RaisePropertyChanged("reqGlEsVersionSpecified");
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
