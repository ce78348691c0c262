namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class DeviceStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool sdCardMountedField;
        
        private bool sdCardMountedFieldSpecified;

        private string uuidField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool sdCardMounted {
            get {
                return this.sdCardMountedField;
            }
            set {
                this.sdCardMountedField = value;
                this.RaisePropertyChanged("sdCardMounted");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sdCardMountedSpecified {
            get {
                return this.sdCardMountedFieldSpecified;
            }
            set {
                this.sdCardMountedFieldSpecified = value;
                this.RaisePropertyChanged("sdCardMountedSpecified");
            }
        }
        
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
                this.RaisePropertyChanged("uuid");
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
