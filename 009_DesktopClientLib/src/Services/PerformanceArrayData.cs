namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class ArrayDataList : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string mADLNameField;
        
        private PerformanceTestDataArrayData[] mADLDataListField;
        
        private int mADLCountField;
        
        private bool mADLCountFieldSpecified;
        
        private int mADLChildCountField;
        
        private bool mADLChildCountFieldSpecified;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public string mADLName {
            get {
                return this.mADLNameField;
            }
            set {
                this.mADLNameField = value;
                this.RaisePropertyChanged("mADLName");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PerformanceTestDataArrayData[] mADLDataList {
            get {
                return this.mADLDataListField;
            }
            set {
                this.mADLDataListField = value;
                this.RaisePropertyChanged("mADLDataList");
            }
        }
        
        public int mADLCount {
            get {
                return this.mADLCountField;
            }
            set {
                this.mADLCountField = value;
                this.RaisePropertyChanged("mADLCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mADLCountSpecified {
            get {
                return this.mADLCountFieldSpecified;
            }
            set {
                this.mADLCountFieldSpecified = value;
                this.RaisePropertyChanged("mADLCountSpecified");
            }
        }
        
        public int mADLChildCount {
            get {
                return this.mADLChildCountField;
            }
            set {
                this.mADLChildCountField = value;
                this.RaisePropertyChanged("mADLChildCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mADLChildCountSpecified {
            get {
                return this.mADLChildCountFieldSpecified;
            }
            set {
                this.mADLChildCountFieldSpecified = value;
                this.RaisePropertyChanged("mADLChildCountSpecified");
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSVectorDataList : object, System.ComponentModel.INotifyPropertyChanged {
        
        private PerformanceTestDataVectorData[] mVDLDataListField;
        
        private int mVDLCountField;
        
        private bool mVDLCountFieldSpecified;
        
        private int mVDLChildCountField;
        
        private bool mVDLChildCountFieldSpecified;
        
        private string mVDLNameField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("VectorData", IsNullable=false)]
        public PerformanceTestDataVectorData[] mVDLDataList {
            get {
                return this.mVDLDataListField;
            }
            set {
                this.mVDLDataListField = value;
                this.RaisePropertyChanged("mVDLDataList");
            }
        }
        
        public int mVDLCount {
            get {
                return this.mVDLCountField;
            }
            set {
                this.mVDLCountField = value;
                this.RaisePropertyChanged("mVDLCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mVDLCountSpecified {
            get {
                return this.mVDLCountFieldSpecified;
            }
            set {
                this.mVDLCountFieldSpecified = value;
                this.RaisePropertyChanged("mVDLCountSpecified");
            }
        }
        
        public int mVDLChildCount {
            get {
                return this.mVDLChildCountField;
            }
            set {
                this.mVDLChildCountField = value;
                this.RaisePropertyChanged("mVDLChildCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mVDLChildCountSpecified {
            get {
                return this.mVDLChildCountFieldSpecified;
            }
            set {
                this.mVDLChildCountFieldSpecified = value;
                this.RaisePropertyChanged("mVDLChildCountSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mVDLName {
            get {
                return this.mVDLNameField;
            }
            set {
                this.mVDLNameField = value;
                this.RaisePropertyChanged("mVDLName");
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute("Longs", Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class CollectionOfLong : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long[] itemField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public long[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("item");
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
