namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute("rawContacts", Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class CollectionOfPSRawContact : System.ComponentModel.INotifyPropertyChanged {
        
        private PSRawContact[] pSRawContactField;
        
        [System.Xml.Serialization.XmlElementAttribute("PSRawContact")]
        public PSRawContact[] PSRawContact {
            get {
                return this.pSRawContactField;
            }
            set {
                this.pSRawContactField = value;
                this.RaisePropertyChanged("PSRawContact");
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
