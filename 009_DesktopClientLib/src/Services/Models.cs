using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DesktopClientLib.Services
{

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "urn:android.ellemex.com:xsd")]
    public class Bundle : object, INotifyPropertyChanged
    {

        private ParcelableCreator cREATORField;

        private Bundle eMPTYField;

        private int cONTENTS_FILE_DESCRIPTORField;

        private bool cONTENTS_FILE_DESCRIPTORFieldSpecified;

        private int pARCELABLE_WRITE_RETURN_VALUEField;

        private bool pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;

        /// <remarks/>
        public ParcelableCreator CREATOR
        {
            get
            {
                return this.cREATORField;
            }
            set
            {
                this.cREATORField = value;
                this.RaisePropertyChanged("CREATOR");
            }
        }

        /// <remarks/>
        public Bundle EMPTY
        {
            get
            {
                return this.eMPTYField;
            }
            set
            {
                this.eMPTYField = value;
                this.RaisePropertyChanged("EMPTY");
            }
        }

        /// <remarks/>
        public int CONTENTS_FILE_DESCRIPTOR
        {
            get
            {
                return this.cONTENTS_FILE_DESCRIPTORField;
            }
            set
            {
                this.cONTENTS_FILE_DESCRIPTORField = value;
                this.RaisePropertyChanged("CONTENTS_FILE_DESCRIPTOR");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool CONTENTS_FILE_DESCRIPTORSpecified
        {
            get
            {
                return this.cONTENTS_FILE_DESCRIPTORFieldSpecified;
            }
            set
            {
                this.cONTENTS_FILE_DESCRIPTORFieldSpecified = value;
                this.RaisePropertyChanged("CONTENTS_FILE_DESCRIPTORSpecified");
            }
        }

        /// <remarks/>
        public int PARCELABLE_WRITE_RETURN_VALUE
        {
            get
            {
                return this.pARCELABLE_WRITE_RETURN_VALUEField;
            }
            set
            {
                this.pARCELABLE_WRITE_RETURN_VALUEField = value;
                this.RaisePropertyChanged("PARCELABLE_WRITE_RETURN_VALUE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool PARCELABLE_WRITE_RETURN_VALUESpecified
        {
            get
            {
                return this.pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;
            }
            set
            {
                this.pARCELABLE_WRITE_RETURN_VALUEFieldSpecified = value;
                this.RaisePropertyChanged("PARCELABLE_WRITE_RETURN_VALUESpecified");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "urn:android.ellemex.com:xsd")]
    public class ApplicationInfo : object, INotifyPropertyChanged
    {

        private ParcelableCreator cREATORField;

        private int fLAG_ALLOW_BACKUPField;

        private bool fLAG_ALLOW_BACKUPFieldSpecified;

        private int fLAG_ALLOW_CLEAR_USER_DATAField;

        private bool fLAG_ALLOW_CLEAR_USER_DATAFieldSpecified;

        private int fLAG_ALLOW_TASK_REPARENTINGField;

        private bool fLAG_ALLOW_TASK_REPARENTINGFieldSpecified;

        private int fLAG_DEBUGGABLEField;

        private bool fLAG_DEBUGGABLEFieldSpecified;

        private int fLAG_EXTERNAL_STORAGEField;

        private bool fLAG_EXTERNAL_STORAGEFieldSpecified;

        private int fLAG_FACTORY_TESTField;

        private bool fLAG_FACTORY_TESTFieldSpecified;

        private int fLAG_FORWARD_LOCKField;

        private bool fLAG_FORWARD_LOCKFieldSpecified;

        private int fLAG_HAS_CODEField;

        private bool fLAG_HAS_CODEFieldSpecified;

        private int fLAG_KILL_AFTER_RESTOREField;

        private bool fLAG_KILL_AFTER_RESTOREFieldSpecified;

        private int fLAG_NATIVE_DEBUGGABLEField;

        private bool fLAG_NATIVE_DEBUGGABLEFieldSpecified;

        private int fLAG_PERSISTENTField;

        private bool fLAG_PERSISTENTFieldSpecified;

        private int fLAG_RESIZEABLE_FOR_SCREENSField;

        private bool fLAG_RESIZEABLE_FOR_SCREENSFieldSpecified;

        private int fLAG_RESTORE_ANY_VERSIONField;

        private bool fLAG_RESTORE_ANY_VERSIONFieldSpecified;

        private int fLAG_SUPPORTS_LARGE_SCREENSField;

        private bool fLAG_SUPPORTS_LARGE_SCREENSFieldSpecified;

        private int fLAG_SUPPORTS_NORMAL_SCREENSField;

        private bool fLAG_SUPPORTS_NORMAL_SCREENSFieldSpecified;

        private int fLAG_SUPPORTS_SCREEN_DENSITIESField;

        private bool fLAG_SUPPORTS_SCREEN_DENSITIESFieldSpecified;

        private int fLAG_SUPPORTS_SMALL_SCREENSField;

        private bool fLAG_SUPPORTS_SMALL_SCREENSFieldSpecified;

        private int fLAG_SYSTEMField;

        private bool fLAG_SYSTEMFieldSpecified;

        private int fLAG_TEST_ONLYField;

        private bool fLAG_TEST_ONLYFieldSpecified;

        private int fLAG_UPDATED_SYSTEM_APPField;

        private bool fLAG_UPDATED_SYSTEM_APPFieldSpecified;

        private int fLAG_VM_SAFE_MODEField;

        private bool fLAG_VM_SAFE_MODEFieldSpecified;

        private string backupAgentNameField;

        private string classNameField;

        private string dataDirField;

        private string taskAffinityField;

        private string sourceDirField;

        private string[] sharedLibraryFilesField;

        private string manageSpaceActivityNameField;

        private string permissionField;

        private string processNameField;

        private string publicSourceDirField;

        private string[] resourceDirsField;

        private int flagsField;

        private bool flagsFieldSpecified;

        private bool enabledField;

        private bool enabledFieldSpecified;

        private int targetSdkVersionField;

        private bool targetSdkVersionFieldSpecified;

        private int descriptionResField;

        private bool descriptionResFieldSpecified;

        private int themeField;

        private bool themeFieldSpecified;

        private int uidField;

        private bool uidFieldSpecified;

        private int cONTENTS_FILE_DESCRIPTORField;

        private bool cONTENTS_FILE_DESCRIPTORFieldSpecified;

        private int pARCELABLE_WRITE_RETURN_VALUEField;

        private bool pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;

        private string packageNameField;

        private string nonLocalizedLabelField;

        private Bundle metaDataField;

        private string nameField;

        private int labelResField;

        private bool labelResFieldSpecified;

        private int iconField;

        private bool iconFieldSpecified;

        /// <remarks/>
        public ParcelableCreator CREATOR
        {
            get
            {
                return this.cREATORField;
            }
            set
            {
                this.cREATORField = value;
                this.RaisePropertyChanged("CREATOR");
            }
        }

        /// <remarks/>
        public int FLAG_ALLOW_BACKUP
        {
            get
            {
                return this.fLAG_ALLOW_BACKUPField;
            }
            set
            {
                this.fLAG_ALLOW_BACKUPField = value;
                this.RaisePropertyChanged("FLAG_ALLOW_BACKUP");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_ALLOW_BACKUPSpecified
        {
            get
            {
                return this.fLAG_ALLOW_BACKUPFieldSpecified;
            }
            set
            {
                this.fLAG_ALLOW_BACKUPFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_ALLOW_BACKUPSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_ALLOW_CLEAR_USER_DATA
        {
            get
            {
                return this.fLAG_ALLOW_CLEAR_USER_DATAField;
            }
            set
            {
                this.fLAG_ALLOW_CLEAR_USER_DATAField = value;
                this.RaisePropertyChanged("FLAG_ALLOW_CLEAR_USER_DATA");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_ALLOW_CLEAR_USER_DATASpecified
        {
            get
            {
                return this.fLAG_ALLOW_CLEAR_USER_DATAFieldSpecified;
            }
            set
            {
                this.fLAG_ALLOW_CLEAR_USER_DATAFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_ALLOW_CLEAR_USER_DATASpecified");
            }
        }

        /// <remarks/>
        public int FLAG_ALLOW_TASK_REPARENTING
        {
            get
            {
                return this.fLAG_ALLOW_TASK_REPARENTINGField;
            }
            set
            {
                this.fLAG_ALLOW_TASK_REPARENTINGField = value;
                this.RaisePropertyChanged("FLAG_ALLOW_TASK_REPARENTING");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_ALLOW_TASK_REPARENTINGSpecified
        {
            get
            {
                return this.fLAG_ALLOW_TASK_REPARENTINGFieldSpecified;
            }
            set
            {
                this.fLAG_ALLOW_TASK_REPARENTINGFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_ALLOW_TASK_REPARENTINGSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_DEBUGGABLE
        {
            get
            {
                return this.fLAG_DEBUGGABLEField;
            }
            set
            {
                this.fLAG_DEBUGGABLEField = value;
                this.RaisePropertyChanged("FLAG_DEBUGGABLE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_DEBUGGABLESpecified
        {
            get
            {
                return this.fLAG_DEBUGGABLEFieldSpecified;
            }
            set
            {
                this.fLAG_DEBUGGABLEFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_DEBUGGABLESpecified");
            }
        }

        /// <remarks/>
        public int FLAG_EXTERNAL_STORAGE
        {
            get
            {
                return this.fLAG_EXTERNAL_STORAGEField;
            }
            set
            {
                this.fLAG_EXTERNAL_STORAGEField = value;
                this.RaisePropertyChanged("FLAG_EXTERNAL_STORAGE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_EXTERNAL_STORAGESpecified
        {
            get
            {
                return this.fLAG_EXTERNAL_STORAGEFieldSpecified;
            }
            set
            {
                this.fLAG_EXTERNAL_STORAGEFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_EXTERNAL_STORAGESpecified");
            }
        }

        /// <remarks/>
        public int FLAG_FACTORY_TEST
        {
            get
            {
                return this.fLAG_FACTORY_TESTField;
            }
            set
            {
                this.fLAG_FACTORY_TESTField = value;
                this.RaisePropertyChanged("FLAG_FACTORY_TEST");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_FACTORY_TESTSpecified
        {
            get
            {
                return this.fLAG_FACTORY_TESTFieldSpecified;
            }
            set
            {
                this.fLAG_FACTORY_TESTFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_FACTORY_TESTSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_FORWARD_LOCK
        {
            get
            {
                return this.fLAG_FORWARD_LOCKField;
            }
            set
            {
                this.fLAG_FORWARD_LOCKField = value;
                this.RaisePropertyChanged("FLAG_FORWARD_LOCK");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_FORWARD_LOCKSpecified
        {
            get
            {
                return this.fLAG_FORWARD_LOCKFieldSpecified;
            }
            set
            {
                this.fLAG_FORWARD_LOCKFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_FORWARD_LOCKSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_HAS_CODE
        {
            get
            {
                return this.fLAG_HAS_CODEField;
            }
            set
            {
                this.fLAG_HAS_CODEField = value;
                this.RaisePropertyChanged("FLAG_HAS_CODE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_HAS_CODESpecified
        {
            get
            {
                return this.fLAG_HAS_CODEFieldSpecified;
            }
            set
            {
                this.fLAG_HAS_CODEFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_HAS_CODESpecified");
            }
        }

        /// <remarks/>
        public int FLAG_KILL_AFTER_RESTORE
        {
            get
            {
                return this.fLAG_KILL_AFTER_RESTOREField;
            }
            set
            {
                this.fLAG_KILL_AFTER_RESTOREField = value;
                this.RaisePropertyChanged("FLAG_KILL_AFTER_RESTORE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_KILL_AFTER_RESTORESpecified
        {
            get
            {
                return this.fLAG_KILL_AFTER_RESTOREFieldSpecified;
            }
            set
            {
                this.fLAG_KILL_AFTER_RESTOREFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_KILL_AFTER_RESTORESpecified");
            }
        }

        /// <remarks/>
        public int FLAG_NATIVE_DEBUGGABLE
        {
            get
            {
                return this.fLAG_NATIVE_DEBUGGABLEField;
            }
            set
            {
                this.fLAG_NATIVE_DEBUGGABLEField = value;
                this.RaisePropertyChanged("FLAG_NATIVE_DEBUGGABLE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_NATIVE_DEBUGGABLESpecified
        {
            get
            {
                return this.fLAG_NATIVE_DEBUGGABLEFieldSpecified;
            }
            set
            {
                this.fLAG_NATIVE_DEBUGGABLEFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_NATIVE_DEBUGGABLESpecified");
            }
        }

        /// <remarks/>
        public int FLAG_PERSISTENT
        {
            get
            {
                return this.fLAG_PERSISTENTField;
            }
            set
            {
                this.fLAG_PERSISTENTField = value;
                this.RaisePropertyChanged("FLAG_PERSISTENT");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_PERSISTENTSpecified
        {
            get
            {
                return this.fLAG_PERSISTENTFieldSpecified;
            }
            set
            {
                this.fLAG_PERSISTENTFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_PERSISTENTSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_RESIZEABLE_FOR_SCREENS
        {
            get
            {
                return this.fLAG_RESIZEABLE_FOR_SCREENSField;
            }
            set
            {
                this.fLAG_RESIZEABLE_FOR_SCREENSField = value;
                this.RaisePropertyChanged("FLAG_RESIZEABLE_FOR_SCREENS");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_RESIZEABLE_FOR_SCREENSSpecified
        {
            get
            {
                return this.fLAG_RESIZEABLE_FOR_SCREENSFieldSpecified;
            }
            set
            {
                this.fLAG_RESIZEABLE_FOR_SCREENSFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_RESIZEABLE_FOR_SCREENSSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_RESTORE_ANY_VERSION
        {
            get
            {
                return this.fLAG_RESTORE_ANY_VERSIONField;
            }
            set
            {
                this.fLAG_RESTORE_ANY_VERSIONField = value;
                this.RaisePropertyChanged("FLAG_RESTORE_ANY_VERSION");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_RESTORE_ANY_VERSIONSpecified
        {
            get
            {
                return this.fLAG_RESTORE_ANY_VERSIONFieldSpecified;
            }
            set
            {
                this.fLAG_RESTORE_ANY_VERSIONFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_RESTORE_ANY_VERSIONSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_SUPPORTS_LARGE_SCREENS
        {
            get
            {
                return this.fLAG_SUPPORTS_LARGE_SCREENSField;
            }
            set
            {
                this.fLAG_SUPPORTS_LARGE_SCREENSField = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_LARGE_SCREENS");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_SUPPORTS_LARGE_SCREENSSpecified
        {
            get
            {
                return this.fLAG_SUPPORTS_LARGE_SCREENSFieldSpecified;
            }
            set
            {
                this.fLAG_SUPPORTS_LARGE_SCREENSFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_LARGE_SCREENSSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_SUPPORTS_NORMAL_SCREENS
        {
            get
            {
                return this.fLAG_SUPPORTS_NORMAL_SCREENSField;
            }
            set
            {
                this.fLAG_SUPPORTS_NORMAL_SCREENSField = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_NORMAL_SCREENS");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_SUPPORTS_NORMAL_SCREENSSpecified
        {
            get
            {
                return this.fLAG_SUPPORTS_NORMAL_SCREENSFieldSpecified;
            }
            set
            {
                this.fLAG_SUPPORTS_NORMAL_SCREENSFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_NORMAL_SCREENSSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_SUPPORTS_SCREEN_DENSITIES
        {
            get
            {
                return this.fLAG_SUPPORTS_SCREEN_DENSITIESField;
            }
            set
            {
                this.fLAG_SUPPORTS_SCREEN_DENSITIESField = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_SCREEN_DENSITIES");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_SUPPORTS_SCREEN_DENSITIESSpecified
        {
            get
            {
                return this.fLAG_SUPPORTS_SCREEN_DENSITIESFieldSpecified;
            }
            set
            {
                this.fLAG_SUPPORTS_SCREEN_DENSITIESFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_SCREEN_DENSITIESSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_SUPPORTS_SMALL_SCREENS
        {
            get
            {
                return this.fLAG_SUPPORTS_SMALL_SCREENSField;
            }
            set
            {
                this.fLAG_SUPPORTS_SMALL_SCREENSField = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_SMALL_SCREENS");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_SUPPORTS_SMALL_SCREENSSpecified
        {
            get
            {
                return this.fLAG_SUPPORTS_SMALL_SCREENSFieldSpecified;
            }
            set
            {
                this.fLAG_SUPPORTS_SMALL_SCREENSFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_SUPPORTS_SMALL_SCREENSSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_SYSTEM
        {
            get
            {
                return this.fLAG_SYSTEMField;
            }
            set
            {
                this.fLAG_SYSTEMField = value;
                this.RaisePropertyChanged("FLAG_SYSTEM");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_SYSTEMSpecified
        {
            get
            {
                return this.fLAG_SYSTEMFieldSpecified;
            }
            set
            {
                this.fLAG_SYSTEMFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_SYSTEMSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_TEST_ONLY
        {
            get
            {
                return this.fLAG_TEST_ONLYField;
            }
            set
            {
                this.fLAG_TEST_ONLYField = value;
                this.RaisePropertyChanged("FLAG_TEST_ONLY");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_TEST_ONLYSpecified
        {
            get
            {
                return this.fLAG_TEST_ONLYFieldSpecified;
            }
            set
            {
                this.fLAG_TEST_ONLYFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_TEST_ONLYSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_UPDATED_SYSTEM_APP
        {
            get
            {
                return this.fLAG_UPDATED_SYSTEM_APPField;
            }
            set
            {
                this.fLAG_UPDATED_SYSTEM_APPField = value;
                this.RaisePropertyChanged("FLAG_UPDATED_SYSTEM_APP");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_UPDATED_SYSTEM_APPSpecified
        {
            get
            {
                return this.fLAG_UPDATED_SYSTEM_APPFieldSpecified;
            }
            set
            {
                this.fLAG_UPDATED_SYSTEM_APPFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_UPDATED_SYSTEM_APPSpecified");
            }
        }

        /// <remarks/>
        public int FLAG_VM_SAFE_MODE
        {
            get
            {
                return this.fLAG_VM_SAFE_MODEField;
            }
            set
            {
                this.fLAG_VM_SAFE_MODEField = value;
                this.RaisePropertyChanged("FLAG_VM_SAFE_MODE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool FLAG_VM_SAFE_MODESpecified
        {
            get
            {
                return this.fLAG_VM_SAFE_MODEFieldSpecified;
            }
            set
            {
                this.fLAG_VM_SAFE_MODEFieldSpecified = value;
                this.RaisePropertyChanged("FLAG_VM_SAFE_MODESpecified");
            }
        }

        /// <remarks/>
        public string backupAgentName
        {
            get
            {
                return this.backupAgentNameField;
            }
            set
            {
                this.backupAgentNameField = value;
                this.RaisePropertyChanged("backupAgentName");
            }
        }

        /// <remarks/>
        public string className
        {
            get
            {
                return this.classNameField;
            }
            set
            {
                this.classNameField = value;
                this.RaisePropertyChanged("className");
            }
        }

        /// <remarks/>
        public string dataDir
        {
            get
            {
                return this.dataDirField;
            }
            set
            {
                this.dataDirField = value;
                this.RaisePropertyChanged("dataDir");
            }
        }

        /// <remarks/>
        public string taskAffinity
        {
            get
            {
                return this.taskAffinityField;
            }
            set
            {
                this.taskAffinityField = value;
                this.RaisePropertyChanged("taskAffinity");
            }
        }

        /// <remarks/>
        public string sourceDir
        {
            get
            {
                return this.sourceDirField;
            }
            set
            {
                this.sourceDirField = value;
                this.RaisePropertyChanged("sourceDir");
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("String", IsNullable = false)]
        public string[] sharedLibraryFiles
        {
            get
            {
                return this.sharedLibraryFilesField;
            }
            set
            {
                this.sharedLibraryFilesField = value;
                this.RaisePropertyChanged("sharedLibraryFiles");
            }
        }

        /// <remarks/>
        public string manageSpaceActivityName
        {
            get
            {
                return this.manageSpaceActivityNameField;
            }
            set
            {
                this.manageSpaceActivityNameField = value;
                this.RaisePropertyChanged("manageSpaceActivityName");
            }
        }

        /// <remarks/>
        public string permission
        {
            get
            {
                return this.permissionField;
            }
            set
            {
                this.permissionField = value;
                this.RaisePropertyChanged("permission");
            }
        }

        /// <remarks/>
        public string processName
        {
            get
            {
                return this.processNameField;
            }
            set
            {
                this.processNameField = value;
                this.RaisePropertyChanged("processName");
            }
        }

        /// <remarks/>
        public string publicSourceDir
        {
            get
            {
                return this.publicSourceDirField;
            }
            set
            {
                this.publicSourceDirField = value;
                this.RaisePropertyChanged("publicSourceDir");
            }
        }

        /// <remarks/>
        [XmlArrayItemAttribute("String", IsNullable = false)]
        public string[] resourceDirs
        {
            get
            {
                return this.resourceDirsField;
            }
            set
            {
                this.resourceDirsField = value;
                this.RaisePropertyChanged("resourceDirs");
            }
        }

        /// <remarks/>
        public int flags
        {
            get
            {
                return this.flagsField;
            }
            set
            {
                this.flagsField = value;
                this.RaisePropertyChanged("flags");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool flagsSpecified
        {
            get
            {
                return this.flagsFieldSpecified;
            }
            set
            {
                this.flagsFieldSpecified = value;
                this.RaisePropertyChanged("flagsSpecified");
            }
        }

        /// <remarks/>
        public bool enabled
        {
            get
            {
                return this.enabledField;
            }
            set
            {
                this.enabledField = value;
                this.RaisePropertyChanged("enabled");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool enabledSpecified
        {
            get
            {
                return this.enabledFieldSpecified;
            }
            set
            {
                this.enabledFieldSpecified = value;
                this.RaisePropertyChanged("enabledSpecified");
            }
        }

        /// <remarks/>
        public int targetSdkVersion
        {
            get
            {
                return this.targetSdkVersionField;
            }
            set
            {
                this.targetSdkVersionField = value;
                this.RaisePropertyChanged("targetSdkVersion");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool targetSdkVersionSpecified
        {
            get
            {
                return this.targetSdkVersionFieldSpecified;
            }
            set
            {
                this.targetSdkVersionFieldSpecified = value;
                this.RaisePropertyChanged("targetSdkVersionSpecified");
            }
        }

        /// <remarks/>
        public int descriptionRes
        {
            get
            {
                return this.descriptionResField;
            }
            set
            {
                this.descriptionResField = value;
                this.RaisePropertyChanged("descriptionRes");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool descriptionResSpecified
        {
            get
            {
                return this.descriptionResFieldSpecified;
            }
            set
            {
                this.descriptionResFieldSpecified = value;
                this.RaisePropertyChanged("descriptionResSpecified");
            }
        }

        /// <remarks/>
        public int theme
        {
            get
            {
                return this.themeField;
            }
            set
            {
                this.themeField = value;
                this.RaisePropertyChanged("theme");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool themeSpecified
        {
            get
            {
                return this.themeFieldSpecified;
            }
            set
            {
                this.themeFieldSpecified = value;
                this.RaisePropertyChanged("themeSpecified");
            }
        }

        /// <remarks/>
        public int uid
        {
            get
            {
                return this.uidField;
            }
            set
            {
                this.uidField = value;
                this.RaisePropertyChanged("uid");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool uidSpecified
        {
            get
            {
                return this.uidFieldSpecified;
            }
            set
            {
                this.uidFieldSpecified = value;
                this.RaisePropertyChanged("uidSpecified");
            }
        }

        /// <remarks/>
        public int CONTENTS_FILE_DESCRIPTOR
        {
            get
            {
                return this.cONTENTS_FILE_DESCRIPTORField;
            }
            set
            {
                this.cONTENTS_FILE_DESCRIPTORField = value;
                this.RaisePropertyChanged("CONTENTS_FILE_DESCRIPTOR");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool CONTENTS_FILE_DESCRIPTORSpecified
        {
            get
            {
                return this.cONTENTS_FILE_DESCRIPTORFieldSpecified;
            }
            set
            {
                this.cONTENTS_FILE_DESCRIPTORFieldSpecified = value;
                this.RaisePropertyChanged("CONTENTS_FILE_DESCRIPTORSpecified");
            }
        }

        /// <remarks/>
        public int PARCELABLE_WRITE_RETURN_VALUE
        {
            get
            {
                return this.pARCELABLE_WRITE_RETURN_VALUEField;
            }
            set
            {
                this.pARCELABLE_WRITE_RETURN_VALUEField = value;
                this.RaisePropertyChanged("PARCELABLE_WRITE_RETURN_VALUE");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool PARCELABLE_WRITE_RETURN_VALUESpecified
        {
            get
            {
                return this.pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;
            }
            set
            {
                this.pARCELABLE_WRITE_RETURN_VALUEFieldSpecified = value;
                this.RaisePropertyChanged("PARCELABLE_WRITE_RETURN_VALUESpecified");
            }
        }

        /// <remarks/>
        public string packageName
        {
            get
            {
                return this.packageNameField;
            }
            set
            {
                this.packageNameField = value;
                this.RaisePropertyChanged("packageName");
            }
        }

        /// <remarks/>
        public string nonLocalizedLabel
        {
            get
            {
                return this.nonLocalizedLabelField;
            }
            set
            {
                this.nonLocalizedLabelField = value;
                this.RaisePropertyChanged("nonLocalizedLabel");
            }
        }

        /// <remarks/>
        public Bundle metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
                this.RaisePropertyChanged("metaData");
            }
        }

        /// <remarks/>
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }

        /// <remarks/>
        public int labelRes
        {
            get
            {
                return this.labelResField;
            }
            set
            {
                this.labelResField = value;
                this.RaisePropertyChanged("labelRes");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool labelResSpecified
        {
            get
            {
                return this.labelResFieldSpecified;
            }
            set
            {
                this.labelResFieldSpecified = value;
                this.RaisePropertyChanged("labelResSpecified");
            }
        }

        /// <remarks/>
        public int icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
                this.RaisePropertyChanged("icon");
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool iconSpecified
        {
            get
            {
                return this.iconFieldSpecified;
            }
            set
            {
                this.iconFieldSpecified = value;
                this.RaisePropertyChanged("iconSpecified");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


}
