namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSRawContact : System.ComponentModel.INotifyPropertyChanged {
        
        private PSEmail[] emailsField;
        
        private PSEvent[] eventsField;
        
        private PSGroupMembership[] groupMembershipsField;

        private PSIm[] imsField;

        private PSRawContactMetaData metadataField;

        private PSNickname nicknameField;

        private PSNote[] notesField;

        private PSOrganization[] organizationsField;

        private PSPhone[] phonesField;

        private PSPhoto photoField;

        private PSRelation[] relationsField;

        private PSStructuredName structuredNameField;

        private PSStructuredPostal[] structuredPostalsField;

        private PSWebsite[] websitesField;

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSEmail[] emails {
            get {
                return this.emailsField;
            }
            set {
                this.emailsField = value;
                this.RaisePropertyChanged("emails");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSEvent[] events {
            get {
                return this.eventsField;
            }
            set {
                this.eventsField = value;
                this.RaisePropertyChanged("events");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSGroupMembership[] groupMemberships {
            get {
                return this.groupMembershipsField;
            }
            set {
                this.groupMembershipsField = value;
                this.RaisePropertyChanged("groupMemberships");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSIm[] ims {
            get {
                return this.imsField;
            }
            set {
                this.imsField = value;
                this.RaisePropertyChanged("ims");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PSRawContactMetaData metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
                this.RaisePropertyChanged("metadata");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PSNickname nickname {
            get {
                return this.nicknameField;
            }
            set {
                this.nicknameField = value;
                this.RaisePropertyChanged("nickname");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSNote[] notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
                this.RaisePropertyChanged("notes");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSOrganization[] organizations {
            get {
                return this.organizationsField;
            }
            set {
                this.organizationsField = value;
                this.RaisePropertyChanged("organizations");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSPhone[] phones {
            get {
                return this.phonesField;
            }
            set {
                this.phonesField = value;
                this.RaisePropertyChanged("phones");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PSPhoto photo {
            get {
                return this.photoField;
            }
            set {
                this.photoField = value;
                this.RaisePropertyChanged("photo");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSRelation[] relations {
            get {
                return this.relationsField;
            }
            set {
                this.relationsField = value;
                this.RaisePropertyChanged("relations");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PSStructuredName structuredName {
            get {
                return this.structuredNameField;
            }
            set {
                this.structuredNameField = value;
                this.RaisePropertyChanged("structuredName");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSStructuredPostal[] structuredPostals {
            get {
                return this.structuredPostalsField;
            }
            set {
                this.structuredPostalsField = value;
                this.RaisePropertyChanged("structuredPostals");
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public PSWebsite[] websites {
            get {
                return this.websitesField;
            }
            set {
                this.websitesField = value;
                this.RaisePropertyChanged("websites");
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
