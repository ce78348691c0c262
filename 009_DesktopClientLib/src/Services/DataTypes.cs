#pragma warning disable 1591

namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    using System;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSIm : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Nullable<int> iProtocolField;
        
        private bool iProtocolFieldSpecified;
        
        private Nullable<int> iTypeField;
        
        private bool iTypeFieldSpecified;
        
        private string sCustomProtocolField;
        
        private string sDataField;
        
        private string sLabelField;
        
        private Nullable<long> _IDField;
        
        private bool _IDFieldSpecified;
        
        private Nullable<int> iDataVersionField;
        
        private bool iDataVersionFieldSpecified;
        
        private Nullable<int> iIsPrimaryField;
        
        private bool iIsPrimaryFieldSpecified;
        
        private Nullable<int> iIsSuperPrimaryField;
        
        private bool iIsSuperPrimaryFieldSpecified;
        
        private Nullable<long> lRawContactIdField;
        
        private bool lRawContactIdFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iProtocol {
            get {
                return this.iProtocolField;
            }
            set {
                this.iProtocolField = value;
                this.RaisePropertyChanged("iProtocol");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iProtocolSpecified {
            get {
                return this.iProtocolFieldSpecified;
            }
            set {
                this.iProtocolFieldSpecified = value;
                this.RaisePropertyChanged("iProtocolSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iType {
            get {
                return this.iTypeField;
            }
            set {
                this.iTypeField = value;
                this.RaisePropertyChanged("iType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iTypeSpecified {
            get {
                return this.iTypeFieldSpecified;
            }
            set {
                this.iTypeFieldSpecified = value;
                this.RaisePropertyChanged("iTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sCustomProtocol {
            get {
                return this.sCustomProtocolField;
            }
            set {
                this.sCustomProtocolField = value;
                this.RaisePropertyChanged("sCustomProtocol");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sData {
            get {
                return this.sDataField;
            }
            set {
                this.sDataField = value;
                this.RaisePropertyChanged("sData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sLabel {
            get {
                return this.sLabelField;
            }
            set {
                this.sLabelField = value;
                this.RaisePropertyChanged("sLabel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> _ID {
            get {
                return this._IDField;
            }
            set {
                this._IDField = value;
                this.RaisePropertyChanged("_ID");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iDataVersion {
            get {
                return this.iDataVersionField;
            }
            set {
                this.iDataVersionField = value;
                this.RaisePropertyChanged("iDataVersion");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iIsPrimary {
            get {
                return this.iIsPrimaryField;
            }
            set {
                this.iIsPrimaryField = value;
                this.RaisePropertyChanged("iIsPrimary");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iIsSuperPrimary {
            get {
                return this.iIsSuperPrimaryField;
            }
            set {
                this.iIsSuperPrimaryField = value;
                this.RaisePropertyChanged("iIsSuperPrimary");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> lRawContactId {
            get {
                return this.lRawContactIdField;
            }
            set {
                this.lRawContactIdField = value;
                this.RaisePropertyChanged("lRawContactId");
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSRawContactMetaData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Nullable<int> iDeletedField;
        
        private bool iDeletedFieldSpecified;
        
        private Nullable<int> iDirtyField;
        
        private bool iDirtyFieldSpecified;
        
        private Nullable<int> iSendToVoiceMailField;
        
        private bool iSendToVoiceMailFieldSpecified;
        
        private Nullable<int> iStarredField;
        
        private bool iStarredFieldSpecified;
        
        private Nullable<int> iTimesContactedField;
        
        private bool iTimesContactedFieldSpecified;
        
        private Nullable<int> iVersionField;
        
        private bool iVersionFieldSpecified;
        
        private Nullable<long> lContactIDField;
        
        private bool lContactIDFieldSpecified;
        
        private Nullable<long> lIDField;
        
        private bool lIDFieldSpecified;
        
        private Nullable<long> lLastTimeContactedField;
        
        private bool lLastTimeContactedFieldSpecified;
        
        private string sAccountNameField;
        
        private string sAccountTypeField;
        
        private string sAggregationModeField;
        
        private string sCustomRingtoneField;
        
        private string sSourceIDField;
        
        private string sSync1Field;
        
        private string sSync2Field;
        
        private string sSync3Field;
        
        private string sSync4Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iDeleted {
            get {
                return this.iDeletedField;
            }
            set {
                this.iDeletedField = value;
                this.RaisePropertyChanged("iDeleted");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iDeletedSpecified {
            get {
                return this.iDeletedFieldSpecified;
            }
            set {
                this.iDeletedFieldSpecified = value;
                this.RaisePropertyChanged("iDeletedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iDirty {
            get {
                return this.iDirtyField;
            }
            set {
                this.iDirtyField = value;
                this.RaisePropertyChanged("iDirty");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iDirtySpecified {
            get {
                return this.iDirtyFieldSpecified;
            }
            set {
                this.iDirtyFieldSpecified = value;
                this.RaisePropertyChanged("iDirtySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iSendToVoiceMail {
            get {
                return this.iSendToVoiceMailField;
            }
            set {
                this.iSendToVoiceMailField = value;
                this.RaisePropertyChanged("iSendToVoiceMail");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iSendToVoiceMailSpecified {
            get {
                return this.iSendToVoiceMailFieldSpecified;
            }
            set {
                this.iSendToVoiceMailFieldSpecified = value;
                this.RaisePropertyChanged("iSendToVoiceMailSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iStarred {
            get {
                return this.iStarredField;
            }
            set {
                this.iStarredField = value;
                this.RaisePropertyChanged("iStarred");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iStarredSpecified {
            get {
                return this.iStarredFieldSpecified;
            }
            set {
                this.iStarredFieldSpecified = value;
                this.RaisePropertyChanged("iStarredSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iTimesContacted {
            get {
                return this.iTimesContactedField;
            }
            set {
                this.iTimesContactedField = value;
                this.RaisePropertyChanged("iTimesContacted");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iTimesContactedSpecified {
            get {
                return this.iTimesContactedFieldSpecified;
            }
            set {
                this.iTimesContactedFieldSpecified = value;
                this.RaisePropertyChanged("iTimesContactedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iVersion {
            get {
                return this.iVersionField;
            }
            set {
                this.iVersionField = value;
                this.RaisePropertyChanged("iVersion");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iVersionSpecified {
            get {
                return this.iVersionFieldSpecified;
            }
            set {
                this.iVersionFieldSpecified = value;
                this.RaisePropertyChanged("iVersionSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> lContactID {
            get {
                return this.lContactIDField;
            }
            set {
                this.lContactIDField = value;
                this.RaisePropertyChanged("lContactID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lContactIDSpecified {
            get {
                return this.lContactIDFieldSpecified;
            }
            set {
                this.lContactIDFieldSpecified = value;
                this.RaisePropertyChanged("lContactIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> lID {
            get {
                return this.lIDField;
            }
            set {
                this.lIDField = value;
                this.RaisePropertyChanged("lID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lIDSpecified {
            get {
                return this.lIDFieldSpecified;
            }
            set {
                this.lIDFieldSpecified = value;
                this.RaisePropertyChanged("lIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> lLastTimeContacted {
            get {
                return this.lLastTimeContactedField;
            }
            set {
                this.lLastTimeContactedField = value;
                this.RaisePropertyChanged("lLastTimeContacted");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lLastTimeContactedSpecified {
            get {
                return this.lLastTimeContactedFieldSpecified;
            }
            set {
                this.lLastTimeContactedFieldSpecified = value;
                this.RaisePropertyChanged("lLastTimeContactedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sAccountName {
            get {
                return this.sAccountNameField;
            }
            set {
                this.sAccountNameField = value;
                this.RaisePropertyChanged("sAccountName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sAccountType {
            get {
                return this.sAccountTypeField;
            }
            set {
                this.sAccountTypeField = value;
                this.RaisePropertyChanged("sAccountType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sAggregationMode {
            get {
                return this.sAggregationModeField;
            }
            set {
                this.sAggregationModeField = value;
                this.RaisePropertyChanged("sAggregationMode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sCustomRingtone {
            get {
                return this.sCustomRingtoneField;
            }
            set {
                this.sCustomRingtoneField = value;
                this.RaisePropertyChanged("sCustomRingtone");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sSourceID {
            get {
                return this.sSourceIDField;
            }
            set {
                this.sSourceIDField = value;
                this.RaisePropertyChanged("sSourceID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sSync1 {
            get {
                return this.sSync1Field;
            }
            set {
                this.sSync1Field = value;
                this.RaisePropertyChanged("sSync1");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sSync2 {
            get {
                return this.sSync2Field;
            }
            set {
                this.sSync2Field = value;
                this.RaisePropertyChanged("sSync2");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sSync3 {
            get {
                return this.sSync3Field;
            }
            set {
                this.sSync3Field = value;
                this.RaisePropertyChanged("sSync3");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sSync4 {
            get {
                return this.sSync4Field;
            }
            set {
                this.sSync4Field = value;
                this.RaisePropertyChanged("sSync4");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSNickname : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Nullable<int> iTypeField;
        
        private bool iTypeFieldSpecified;
        
        private string sLabelField;
        
        private string sNameField;
        
        private Nullable<long> _IDField;
        
        private bool _IDFieldSpecified;
        
        private Nullable<int> iDataVersionField;
        
        private bool iDataVersionFieldSpecified;
        
        private Nullable<int> iIsPrimaryField;
        
        private bool iIsPrimaryFieldSpecified;
        
        private Nullable<int> iIsSuperPrimaryField;
        
        private bool iIsSuperPrimaryFieldSpecified;
        
        private Nullable<long> lRawContactIdField;
        
        private bool lRawContactIdFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iType {
            get {
                return this.iTypeField;
            }
            set {
                this.iTypeField = value;
                this.RaisePropertyChanged("iType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iTypeSpecified {
            get {
                return this.iTypeFieldSpecified;
            }
            set {
                this.iTypeFieldSpecified = value;
                this.RaisePropertyChanged("iTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sLabel {
            get {
                return this.sLabelField;
            }
            set {
                this.sLabelField = value;
                this.RaisePropertyChanged("sLabel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sName {
            get {
                return this.sNameField;
            }
            set {
                this.sNameField = value;
                this.RaisePropertyChanged("sName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> _ID {
            get {
                return this._IDField;
            }
            set {
                this._IDField = value;
                this.RaisePropertyChanged("_ID");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iDataVersion {
            get {
                return this.iDataVersionField;
            }
            set {
                this.iDataVersionField = value;
                this.RaisePropertyChanged("iDataVersion");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iIsPrimary {
            get {
                return this.iIsPrimaryField;
            }
            set {
                this.iIsPrimaryField = value;
                this.RaisePropertyChanged("iIsPrimary");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iIsSuperPrimary {
            get {
                return this.iIsSuperPrimaryField;
            }
            set {
                this.iIsSuperPrimaryField = value;
                this.RaisePropertyChanged("iIsSuperPrimary");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> lRawContactId {
            get {
                return this.lRawContactIdField;
            }
            set {
                this.lRawContactIdField = value;
                this.RaisePropertyChanged("lRawContactId");
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSNote : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string sNoteField;
        
        private Nullable<long> _IDField;
        
        private bool _IDFieldSpecified;
        
        private Nullable<int> iDataVersionField;
        
        private bool iDataVersionFieldSpecified;
        
        private Nullable<int> iIsPrimaryField;
        
        private bool iIsPrimaryFieldSpecified;
        
        private Nullable<int> iIsSuperPrimaryField;
        
        private bool iIsSuperPrimaryFieldSpecified;
         
        private Nullable<long> lRawContactIdField;
        
        private bool lRawContactIdFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sNote {
            get {
                return this.sNoteField;
            }
            set {
                this.sNoteField = value;
                this.RaisePropertyChanged("sNote");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> _ID {
            get {
                return this._IDField;
            }
            set {
                this._IDField = value;
                this.RaisePropertyChanged("_ID");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iDataVersion {
            get {
                return this.iDataVersionField;
            }
            set {
                this.iDataVersionField = value;
                this.RaisePropertyChanged("iDataVersion");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iIsPrimary {
            get {
                return this.iIsPrimaryField;
            }
            set {
                this.iIsPrimaryField = value;
                this.RaisePropertyChanged("iIsPrimary");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<int> iIsSuperPrimary {
            get {
                return this.iIsSuperPrimaryField;
            }
            set {
                this.iIsSuperPrimaryField = value;
                this.RaisePropertyChanged("iIsSuperPrimary");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Nullable<long> lRawContactId {
            get {
                return this.lRawContactIdField;
            }
            set {
                this.lRawContactIdField = value;
                this.RaisePropertyChanged("lRawContactId");
            }
        }
        
        /// <remarks/>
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

#pragma warning restore 1591
