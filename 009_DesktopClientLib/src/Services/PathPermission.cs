namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    public class PathPermission : object, System.ComponentModel.INotifyPropertyChanged {
        private ParcelableCreator cREATORField;
        
        private int pATTERN_LITERALField;
        
        private bool pATTERN_LITERALFieldSpecified;
        
        private int pATTERN_PREFIXField;
        
        private bool pATTERN_PREFIXFieldSpecified;
        
        private int pATTERN_SIMPLE_GLOBField;
        
        private bool pATTERN_SIMPLE_GLOBFieldSpecified;
        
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
        
        public int PATTERN_LITERAL {
            get {
                return this.pATTERN_LITERALField;
            }
            set {
                this.pATTERN_LITERALField = value;
                this.RaisePropertyChanged("PATTERN_LITERAL");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PATTERN_LITERALSpecified {
            get {
                return this.pATTERN_LITERALFieldSpecified;
            }
            set {
                this.pATTERN_LITERALFieldSpecified = value;
                this.RaisePropertyChanged("PATTERN_LITERALSpecified");
            }
        }
        
        public int PATTERN_PREFIX {
            get {
                return this.pATTERN_PREFIXField;
            }
            set {
                this.pATTERN_PREFIXField = value;
                this.RaisePropertyChanged("PATTERN_PREFIX");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PATTERN_PREFIXSpecified {
            get {
                return this.pATTERN_PREFIXFieldSpecified;
            }
            set {
                this.pATTERN_PREFIXFieldSpecified = value;
                this.RaisePropertyChanged("PATTERN_PREFIXSpecified");
            }
        }
        
        public int PATTERN_SIMPLE_GLOB {
            get {
                return this.pATTERN_SIMPLE_GLOBField;
            }
            set {
                this.pATTERN_SIMPLE_GLOBField = value;
                this.RaisePropertyChanged("PATTERN_SIMPLE_GLOB");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PATTERN_SIMPLE_GLOBSpecified {
            get {
                return this.pATTERN_SIMPLE_GLOBFieldSpecified;
            }
            set {
                this.pATTERN_SIMPLE_GLOBFieldSpecified = value;
                this.RaisePropertyChanged("PATTERN_SIMPLE_GLOBSpecified");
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
