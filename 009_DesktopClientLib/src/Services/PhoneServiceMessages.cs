namespace DesktopClientLib.Services {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class PSPlatformInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string androidosBuildBOARDField;
        
        private string androidosBuildBRANDField;
        
        private string androidosBuildDEVICEField;
        
        private string androidosBuildDISPLAYField;
        
        private string androidosBuildFINGERPRINTField;
        
        private string androidosBuildHOSTField;
        
        private string androidosBuildIDField;
        
        private string androidosBuildMODELField;
        
        private string androidosBuildPRODUCTField;
        
        private string androidosBuildTAGSField;
        
        private long androidosBuildTIMEField;
        
        private bool androidosBuildTIMEFieldSpecified;
        
        private string androidosBuildTYPEField;
        
        private string androidosBuildUSERField;
        
        private string androidosBuildVERSIONINCREMENTALField;
        
        private string androidosBuildVERSIONRELEASEField;
        
        private string androidosBuildVERSIONSDKField;
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.BOARD")]
        public string androidosBuildBOARD {
            get {
                return this.androidosBuildBOARDField;
            }
            set {
                this.androidosBuildBOARDField = value;
                this.RaisePropertyChanged("androidosBuildBOARD");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.BRAND")]
        public string androidosBuildBRAND {
            get {
                return this.androidosBuildBRANDField;
            }
            set {
                this.androidosBuildBRANDField = value;
                this.RaisePropertyChanged("androidosBuildBRAND");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.DEVICE")]
        public string androidosBuildDEVICE {
            get {
                return this.androidosBuildDEVICEField;
            }
            set {
                this.androidosBuildDEVICEField = value;
                this.RaisePropertyChanged("androidosBuildDEVICE");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.DISPLAY")]
        public string androidosBuildDISPLAY {
            get {
                return this.androidosBuildDISPLAYField;
            }
            set {
                this.androidosBuildDISPLAYField = value;
                this.RaisePropertyChanged("androidosBuildDISPLAY");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.FINGERPRINT")]
        public string androidosBuildFINGERPRINT {
            get {
                return this.androidosBuildFINGERPRINTField;
            }
            set {
                this.androidosBuildFINGERPRINTField = value;
                this.RaisePropertyChanged("androidosBuildFINGERPRINT");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.HOST")]
        public string androidosBuildHOST {
            get {
                return this.androidosBuildHOSTField;
            }
            set {
                this.androidosBuildHOSTField = value;
                this.RaisePropertyChanged("androidosBuildHOST");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.ID")]
        public string androidosBuildID {
            get {
                return this.androidosBuildIDField;
            }
            set {
                this.androidosBuildIDField = value;
                this.RaisePropertyChanged("androidosBuildID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.MODEL")]
        public string androidosBuildMODEL {
            get {
                return this.androidosBuildMODELField;
            }
            set {
                this.androidosBuildMODELField = value;
                this.RaisePropertyChanged("androidosBuildMODEL");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.PRODUCT")]
        public string androidosBuildPRODUCT {
            get {
                return this.androidosBuildPRODUCTField;
            }
            set {
                this.androidosBuildPRODUCTField = value;
                this.RaisePropertyChanged("androidosBuildPRODUCT");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.TAGS")]
        public string androidosBuildTAGS {
            get {
                return this.androidosBuildTAGSField;
            }
            set {
                this.androidosBuildTAGSField = value;
                this.RaisePropertyChanged("androidosBuildTAGS");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.TIME")]
        public long androidosBuildTIME {
            get {
                return this.androidosBuildTIMEField;
            }
            set {
                this.androidosBuildTIMEField = value;
                this.RaisePropertyChanged("androidosBuildTIME");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool androidosBuildTIMESpecified {
            get {
                return this.androidosBuildTIMEFieldSpecified;
            }
            set {
                this.androidosBuildTIMEFieldSpecified = value;
                this.RaisePropertyChanged("androidosBuildTIMESpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.TYPE")]
        public string androidosBuildTYPE {
            get {
                return this.androidosBuildTYPEField;
            }
            set {
                this.androidosBuildTYPEField = value;
                this.RaisePropertyChanged("androidosBuildTYPE");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.USER")]
        public string androidosBuildUSER {
            get {
                return this.androidosBuildUSERField;
            }
            set {
                this.androidosBuildUSERField = value;
                this.RaisePropertyChanged("androidosBuildUSER");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.VERSION.INCREMENTAL")]
        public string androidosBuildVERSIONINCREMENTAL {
            get {
                return this.androidosBuildVERSIONINCREMENTALField;
            }
            set {
                this.androidosBuildVERSIONINCREMENTALField = value;
                this.RaisePropertyChanged("androidosBuildVERSIONINCREMENTAL");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.VERSION.RELEASE")]
        public string androidosBuildVERSIONRELEASE {
            get {
                return this.androidosBuildVERSIONRELEASEField;
            }
            set {
                this.androidosBuildVERSIONRELEASEField = value;
                this.RaisePropertyChanged("androidosBuildVERSIONRELEASE");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("android.os.Build.VERSION.SDK")]
        public string androidosBuildVERSIONSDK {
            get {
                return this.androidosBuildVERSIONSDKField;
            }
            set {
                this.androidosBuildVERSIONSDKField = value;
                this.RaisePropertyChanged("androidosBuildVERSIONSDK");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="com.ellemex.android.neroconnect.services.platformservice.PlatformService.DeviceInfo", Namespace="urn:android.ellemex.com:xsd")]
    [System.Xml.Serialization.XmlRootAttribute("com.ellemex.android.neroconnect.services.platformservice.PlatformService.DeviceInfo", Namespace="urn:android.ellemex.com:xsd", IsNullable=false)]
    public class comneroandroidneroconnectservicesplatformservicePlatformServiceDeviceInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string friendlyNameField;
        
        private string manufacturerField;
        
        private string modelField;
        
        private PSPlatformInfo platformInfoField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string friendlyName {
            get {
                return this.friendlyNameField;
            }
            set {
                this.friendlyNameField = value;
                this.RaisePropertyChanged("friendlyName");
            }
        }
        
        public string manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
                this.RaisePropertyChanged("manufacturer");
            }
        }
        
        public string model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
                this.RaisePropertyChanged("model");
            }
        }
        
        public PSPlatformInfo platformInfo {
            get {
                return this.platformInfoField;
            }
            set {
                this.platformInfoField = value;
                this.RaisePropertyChanged("platformInfo");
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
    public class PSTelephonyInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string deviceIdField;
        
        private string simCountryIsoField;
        
        private string simOperatorField;
        
        private string simOperatorNameField;
        
        private string simSerialNumberField;
        
        private string simStateField;
        
        private string subscriberIdField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public string deviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
                this.RaisePropertyChanged("deviceId");
            }
        }
        
        public string simCountryIso {
            get {
                return this.simCountryIsoField;
            }
            set {
                this.simCountryIsoField = value;
                this.RaisePropertyChanged("simCountryIso");
            }
        }
        
        public string simOperator {
            get {
                return this.simOperatorField;
            }
            set {
                this.simOperatorField = value;
                this.RaisePropertyChanged("simOperator");
            }
        }
        
        public string simOperatorName {
            get {
                return this.simOperatorNameField;
            }
            set {
                this.simOperatorNameField = value;
                this.RaisePropertyChanged("simOperatorName");
            }
        }
        
        public string simSerialNumber {
            get {
                return this.simSerialNumberField;
            }
            set {
                this.simSerialNumberField = value;
                this.RaisePropertyChanged("simSerialNumber");
            }
        }
        
        public string simState {
            get {
                return this.simStateField;
            }
            set {
                this.simStateField = value;
                this.RaisePropertyChanged("simState");
            }
        }
        
        public string subscriberId {
            get {
                return this.subscriberIdField;
            }
            set {
                this.subscriberIdField = value;
                this.RaisePropertyChanged("subscriberId");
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
