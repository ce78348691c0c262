using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DesktopClientLib.Services
{
    [XmlType(Namespace="urn:android.ellemex.com:xsd")]
    [Serializable()]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class PermissionInfo : INotifyPropertyChanged
    {

        private ParcelableCreator cREATORField;

        private int pROTECTION_DANGEROUSField;

        private bool pROTECTION_DANGEROUSFieldSpecified;

        private int pROTECTION_NORMALField;

        private bool pROTECTION_NORMALFieldSpecified;

        private int pROTECTION_SIGNATUREField;

        private bool pROTECTION_SIGNATUREFieldSpecified;

        private int pROTECTION_SIGNATURE_OR_SYSTEMField;

        private bool pROTECTION_SIGNATURE_OR_SYSTEMFieldSpecified;

        private string nonLocalizedDescriptionField;

        private string groupField;

        private int descriptionResField;

        private bool descriptionResFieldSpecified;

        private int protectionLevelField;

        private bool protectionLevelFieldSpecified;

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

        public int PROTECTION_DANGEROUS
        {
            get
            {
                return this.pROTECTION_DANGEROUSField;
            }
            set
            {
                this.pROTECTION_DANGEROUSField = value;
                this.RaisePropertyChanged("PROTECTION_DANGEROUS");
            }
        }

        [XmlIgnore()]
        public bool PROTECTION_DANGEROUSSpecified
        {
            get
            {
                return this.pROTECTION_DANGEROUSFieldSpecified;
            }
            set
            {
                this.pROTECTION_DANGEROUSFieldSpecified = value;
                this.RaisePropertyChanged("PROTECTION_DANGEROUSSpecified");
            }
        }

        public int PROTECTION_NORMAL
        {
            get
            {
                return this.pROTECTION_NORMALField;
            }
            set
            {
                this.pROTECTION_NORMALField = value;
                this.RaisePropertyChanged("PROTECTION_NORMAL");
            }
        }

        [XmlIgnore()]
        public bool PROTECTION_NORMALSpecified
        {
            get
            {
                return this.pROTECTION_NORMALFieldSpecified;
            }
            set
            {
                this.pROTECTION_NORMALFieldSpecified = value;
                this.RaisePropertyChanged("PROTECTION_NORMALSpecified");
            }
        }

        public int PROTECTION_SIGNATURE
        {
            get
            {
                return this.pROTECTION_SIGNATUREField;
            }
            set
            {
                this.pROTECTION_SIGNATUREField = value;
                this.RaisePropertyChanged("PROTECTION_SIGNATURE");
            }
        }

        [XmlIgnore()]
        public bool PROTECTION_SIGNATURESpecified
        {
            get
            {
                return this.pROTECTION_SIGNATUREFieldSpecified;
            }
            set
            {
                this.pROTECTION_SIGNATUREFieldSpecified = value;
                this.RaisePropertyChanged("PROTECTION_SIGNATURESpecified");
            }
        }

        public int PROTECTION_SIGNATURE_OR_SYSTEM
        {
            get
            {
                return this.pROTECTION_SIGNATURE_OR_SYSTEMField;
            }
            set
            {
                this.pROTECTION_SIGNATURE_OR_SYSTEMField = value;
                this.RaisePropertyChanged("PROTECTION_SIGNATURE_OR_SYSTEM");
            }
        }

        [XmlIgnore()]
        public bool PROTECTION_SIGNATURE_OR_SYSTEMSpecified
        {
            get
            {
                return this.pROTECTION_SIGNATURE_OR_SYSTEMFieldSpecified;
            }
            set
            {
                this.pROTECTION_SIGNATURE_OR_SYSTEMFieldSpecified = value;
                this.RaisePropertyChanged("PROTECTION_SIGNATURE_OR_SYSTEMSpecified");
            }
        }

        public string nonLocalizedDescription
        {
            get
            {
                return this.nonLocalizedDescriptionField;
            }
            set
            {
                this.nonLocalizedDescriptionField = value;
                this.RaisePropertyChanged("nonLocalizedDescription");
            }
        }

        public string group
        {
            get
            {
                return this.groupField;
            }
            set
            {
                this.groupField = value;
                this.RaisePropertyChanged("group");
            }
        }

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

        [XmlIgnore()]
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

        public int protectionLevel
        {
            get
            {
                return this.protectionLevelField;
            }
            set
            {
                this.protectionLevelField = value;
                this.RaisePropertyChanged("protectionLevel");
            }
        }

        [XmlIgnore()]
        public bool protectionLevelSpecified
        {
            get
            {
                return this.protectionLevelFieldSpecified;
            }
            set
            {
                this.protectionLevelFieldSpecified = value;
                this.RaisePropertyChanged("protectionLevelSpecified");
            }
        }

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

        [XmlIgnore()]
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

        [XmlIgnore()]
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

        [XmlIgnore()]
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

        [XmlIgnore()]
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

    [XmlType(Namespace="urn:android.ellemex.com:xsd")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class InstrumentationInfo : INotifyPropertyChanged
    {

        private ParcelableCreator cREATORField;

        private string dataDirField;

        private string targetPackageField;

        private string sourceDirField;

        private string publicSourceDirField;

        private bool handleProfilingField;

        private bool handleProfilingFieldSpecified;

        private bool functionalTestField;

        private bool functionalTestFieldSpecified;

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

        public string targetPackage
        {
            get
            {
                return this.targetPackageField;
            }
            set
            {
                this.targetPackageField = value;
                this.RaisePropertyChanged("targetPackage");
            }
        }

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

        public bool handleProfiling
        {
            get
            {
                return this.handleProfilingField;
            }
            set
            {
                this.handleProfilingField = value;
                this.RaisePropertyChanged("handleProfiling");
            }
        }

        [XmlIgnore()]
        public bool handleProfilingSpecified
        {
            get
            {
                return this.handleProfilingFieldSpecified;
            }
            set
            {
                this.handleProfilingFieldSpecified = value;
                this.RaisePropertyChanged("handleProfilingSpecified");
            }
        }

        public bool functionalTest
        {
            get
            {
                return this.functionalTestField;
            }
            set
            {
                this.functionalTestField = value;
                this.RaisePropertyChanged("functionalTest");
            }
        }

        [XmlIgnore()]
        public bool functionalTestSpecified
        {
            get
            {
                return this.functionalTestFieldSpecified;
            }
            set
            {
                this.functionalTestFieldSpecified = value;
                this.RaisePropertyChanged("functionalTestSpecified");
            }
        }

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

        [XmlIgnore()]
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

        [XmlIgnore()]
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

        [XmlIgnore()]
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

        [XmlIgnore()]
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

    [XmlType(Namespace="urn:android.ellemex.com:xsd")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class ConfigurationInfo : INotifyPropertyChanged
    {

        private ParcelableCreator cREATORField;

        private int gL_ES_VERSION_UNDEFINEDField;

        private bool gL_ES_VERSION_UNDEFINEDFieldSpecified;

        private int iNPUT_FEATURE_FIVE_WAY_NAVField;

        private bool iNPUT_FEATURE_FIVE_WAY_NAVFieldSpecified;

        private int iNPUT_FEATURE_HARD_KEYBOARDField;

        private bool iNPUT_FEATURE_HARD_KEYBOARDFieldSpecified;

        private int reqGlEsVersionField;

        private bool reqGlEsVersionFieldSpecified;

        private int reqInputFeaturesField;

        private bool reqInputFeaturesFieldSpecified;

        private int reqKeyboardTypeField;

        private bool reqKeyboardTypeFieldSpecified;

        private int reqNavigationField;

        private bool reqNavigationFieldSpecified;

        private int reqTouchScreenField;

        private bool reqTouchScreenFieldSpecified;

        private int cONTENTS_FILE_DESCRIPTORField;

        private bool cONTENTS_FILE_DESCRIPTORFieldSpecified;

        private int pARCELABLE_WRITE_RETURN_VALUEField;

        private bool pARCELABLE_WRITE_RETURN_VALUEFieldSpecified;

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

        public int GL_ES_VERSION_UNDEFINED
        {
            get
            {
                return this.gL_ES_VERSION_UNDEFINEDField;
            }
            set
            {
                this.gL_ES_VERSION_UNDEFINEDField = value;
                this.RaisePropertyChanged("GL_ES_VERSION_UNDEFINED");
            }
        }

        [XmlIgnore()]
        public bool GL_ES_VERSION_UNDEFINEDSpecified
        {
            get
            {
                return this.gL_ES_VERSION_UNDEFINEDFieldSpecified;
            }
            set
            {
                this.gL_ES_VERSION_UNDEFINEDFieldSpecified = value;
                this.RaisePropertyChanged("GL_ES_VERSION_UNDEFINEDSpecified");
            }
        }

        public int INPUT_FEATURE_FIVE_WAY_NAV
        {
            get
            {
                return this.iNPUT_FEATURE_FIVE_WAY_NAVField;
            }
            set
            {
                this.iNPUT_FEATURE_FIVE_WAY_NAVField = value;
                this.RaisePropertyChanged("INPUT_FEATURE_FIVE_WAY_NAV");
            }
        }

        [XmlIgnore()]
        public bool INPUT_FEATURE_FIVE_WAY_NAVSpecified
        {
            get
            {
                return this.iNPUT_FEATURE_FIVE_WAY_NAVFieldSpecified;
            }
            set
            {
                this.iNPUT_FEATURE_FIVE_WAY_NAVFieldSpecified = value;
                this.RaisePropertyChanged("INPUT_FEATURE_FIVE_WAY_NAVSpecified");
            }
        }

        public int INPUT_FEATURE_HARD_KEYBOARD
        {
            get
            {
                return this.iNPUT_FEATURE_HARD_KEYBOARDField;
            }
            set
            {
                this.iNPUT_FEATURE_HARD_KEYBOARDField = value;
                this.RaisePropertyChanged("INPUT_FEATURE_HARD_KEYBOARD");
            }
        }

        [XmlIgnore()]
        public bool INPUT_FEATURE_HARD_KEYBOARDSpecified
        {
            get
            {
                return this.iNPUT_FEATURE_HARD_KEYBOARDFieldSpecified;
            }
            set
            {
                this.iNPUT_FEATURE_HARD_KEYBOARDFieldSpecified = value;
                this.RaisePropertyChanged("INPUT_FEATURE_HARD_KEYBOARDSpecified");
            }
        }

        public int reqGlEsVersion
        {
            get
            {
                return this.reqGlEsVersionField;
            }
            set
            {
                this.reqGlEsVersionField = value;
                this.RaisePropertyChanged("reqGlEsVersion");
            }
        }

        [XmlIgnore()]
        public bool reqGlEsVersionSpecified
        {
            get
            {
                return this.reqGlEsVersionFieldSpecified;
            }
            set
            {
                this.reqGlEsVersionFieldSpecified = value;
                this.RaisePropertyChanged("reqGlEsVersionSpecified");
            }
        }

        public int reqInputFeatures
        {
            get
            {
                return this.reqInputFeaturesField;
            }
            set
            {
                this.reqInputFeaturesField = value;
                this.RaisePropertyChanged("reqInputFeatures");
            }
        }

        [XmlIgnore()]
        public bool reqInputFeaturesSpecified
        {
            get
            {
                return this.reqInputFeaturesFieldSpecified;
            }
            set
            {
                this.reqInputFeaturesFieldSpecified = value;
                this.RaisePropertyChanged("reqInputFeaturesSpecified");
            }
        }

        public int reqKeyboardType
        {
            get
            {
                return this.reqKeyboardTypeField;
            }
            set
            {
                this.reqKeyboardTypeField = value;
                this.RaisePropertyChanged("reqKeyboardType");
            }
        }

        [XmlIgnore()]
        public bool reqKeyboardTypeSpecified
        {
            get
            {
                return this.reqKeyboardTypeFieldSpecified;
            }
            set
            {
                this.reqKeyboardTypeFieldSpecified = value;
                this.RaisePropertyChanged("reqKeyboardTypeSpecified");
            }
        }

        public int reqNavigation
        {
            get
            {
                return this.reqNavigationField;
            }
            set
            {
                this.reqNavigationField = value;
                this.RaisePropertyChanged("reqNavigation");
            }
        }

        [XmlIgnore()]
        public bool reqNavigationSpecified
        {
            get
            {
                return this.reqNavigationFieldSpecified;
            }
            set
            {
                this.reqNavigationFieldSpecified = value;
                this.RaisePropertyChanged("reqNavigationSpecified");
            }
        }

        public int reqTouchScreen
        {
            get
            {
                return this.reqTouchScreenField;
            }
            set
            {
                this.reqTouchScreenField = value;
                this.RaisePropertyChanged("reqTouchScreen");
            }
        }

        [XmlIgnore()]
        public bool reqTouchScreenSpecified
        {
            get
            {
                return this.reqTouchScreenFieldSpecified;
            }
            set
            {
                this.reqTouchScreenFieldSpecified = value;
                this.RaisePropertyChanged("reqTouchScreenSpecified");
            }
        }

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

        [XmlIgnore()]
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

        [XmlIgnore()]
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
}
