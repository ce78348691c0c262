/*
 * Gives each web link an int id. The members are listed in ascending value order, from
 * WebLink_Invalid at 0 up to WebLink_Max. The ids are sparse, so most ints inside that range name
 * no member, and the enum cannot serve as a dense array index. Ids are grouped by their leading
 * digits, and several groups are runs of consecutive values.
 */
namespace RenviDor
{
    /// <summary>
    /// Every value fits in int: the largest, WebLink_Max at 121130021, is far below int.MaxValue
    /// (2147483647).
    /// </summary>
    public enum WebLinkId : int
    {
        /// <summary>
        /// Zero is also default(WebLinkId), so an uninitialised field or array element holds
        /// WebLink_Invalid.
        /// </summary>
        WebLink_Invalid = 0,
        /// <summary>
        /// The first group spans 111000003 to 111000666 with gaps; for example,
        /// Enum.IsDefined(typeof(WebLinkId), 111000004) returns false.
        /// </summary>
        WebLink_EllemexComMain = 111000003,
        WebLink_Privacy = 111000066,
        WebLink_Ellemex_EULA = 111000197,
        WebLink_TorritixUpdate = 111000548,
        WebLink_TorritixUpdateHidden = 111000549,
        WebLink_TorritixManuals = 111000555,
        WebLink_TorritixInstallerUpgradeAccount = 111000564,
        WebLink_NBR_NE_XP_LUA = 111000565,
        WebLink_PelteVelUpdate = 111000648,
        WebLink_PelteVelUpdateHidden = 111000649,
        WebLink_PelteVelManuals = 111000655,
        WebLink_PelteVelInstallerUpgradeAccount = 111000664,
        WebLink_FirstStartWAP = 111000665,
        WebLink_FirstStartGSA = 111000666,
        WebLink_SharpUpdate = 111000748,
        WebLink_SharpUpdateHidden = 111000749,
        WebLink_SharpManuals = 111000755,
        WebLink_SharpInstallerUpgradeAccount = 111000764,
        WebLink_BIU_Tutorials = 111003063,
        WebLink_SleepingDialog = 111003076,
        WebLink_GPL = 111003089,
        WebLink_ImageTool = 111003111,
        WebLink_NR_Manuals = 111012001,
        WebLink_NR_Tutorials = 111012002,
        WebLink_NR_EllemexComMain = 111012003,
        WebLink_MicrosoftKB825116 = 111016056,
        WebLink_NV_Tutorials = 111016198,
        WebLink_NV_Help = 111016616,
        WebLink_NV_EditingClipArt = 111016674,
        WebLink_NV_AuthoringMenuTemplate = 111016675,
        WebLink_NV_EditingMovieTheme = 111016676,
        WebLink_NV_More_PIP_Templates = 111016677,
        WebLink_OnlineShop = 111061006,
        WebLink_Download = 111061007,
        WebLink_Support = 111061016,
        WebLink_TemplatePackage = 111061057,
        /// <summary>
        /// UCBA01 to UCBA20 form a run with no gaps. The member with suffix n has the value
        /// 111061100 + n, so UCBA07 is 111061107 and UCBA20 is 111061120.
        /// </summary>
        WebLink_Shop_LIC_UCBA01 = 111061101,
        WebLink_Shop_LIC_UCBA02 = 111061102,
        WebLink_Shop_LIC_UCBA03 = 111061103,
        WebLink_Shop_LIC_UCBA04 = 111061104,
        WebLink_Shop_LIC_UCBA05 = 111061105,
        WebLink_Shop_LIC_UCBA06 = 111061106,
        WebLink_Shop_LIC_UCBA07 = 111061107,
        WebLink_Shop_LIC_UCBA08 = 111061108,
        WebLink_Shop_LIC_UCBA09 = 111061109,
        WebLink_Shop_LIC_UCBA10 = 111061110,
        WebLink_Shop_LIC_UCBA11 = 111061111,
        WebLink_Shop_LIC_UCBA12 = 111061112,
        WebLink_Shop_LIC_UCBA13 = 111061113,
        WebLink_Shop_LIC_UCBA14 = 111061114,
        WebLink_Shop_LIC_UCBA15 = 111061115,
        WebLink_Shop_LIC_UCBA16 = 111061116,
        WebLink_Shop_LIC_UCBA17 = 111061117,
        WebLink_Shop_LIC_UCBA18 = 111061118,
        WebLink_Shop_LIC_UCBA19 = 111061119,
        WebLink_Shop_LIC_UCBA20 = 111061120,
        /// <summary>
        /// After that run, the ids resume at 111061150 and stay consecutive through 111061159;
        /// 111061160 is skipped before 111061161.
        /// </summary>
        WebLink_FAProductRequired = 111061150,
        WebLink_FADownloadRequired = 111061151,
        WebLink_FATrial = 111061152,
        WebLink_FATrialExpired = 111061153,
        WebLink_Trial = 111061154,
        WebLink_TrialExpired = 111061155,
        WebLink_Trial2OEMSwitch = 111061156,
        WebLink_NotStartable = 111061157,
        WebLink_NonLicensedUsageOffer = 111061158,
        WebLink_NoSerialsFound = 111061159,
        WebLink_FAMP3ProLimited = 111061161,
        WebLink_SpecialOffer_Shortcut = 111061162,
        WebLink_SpecialOffer_NSS_Launcher = 111061163,
        WebLink_SpecialOffer_NSS_Balloon = 111061164,
        WebLink_ModifiedLicense = 111061165,
        /// <summary>
        /// This group starts at 111061500; 111061501 names no member, and 111061502 to 111061504
        /// follow as a run.
        /// </summary>
        WebLink_RetailPatentActivationFAQ = 111061500,
        WebLink_PAFailedOnce = 111061502,
        WebLink_PAFailedMax = 111061503,
        WebLink_PAFailedPirate = 111061504,
        /// <summary>
        /// The name begins Weblink_ with a lowercase l, so references must spell it that way.
        /// </summary>
        Weblink_GenericOffer = 111061619,
        WebLink_NKM_MoreThemes = 111087673,
        WebLink_NKM_Tutorials = 111087682,
        WebLink_NKM_Manuals = 111087683,
        WebLink_Shop_NKM_NMITAdvDialogBuy = 111087711,
        WebLink_Shop_NKM_NMITAdvDialogLearnmore = 111087712,
        WebLink_NKM_AboutPlugins = 111087713,
        WebLink_Shop_NKM_DataBurningUpgradeButton = 111087722,
        WebLink_Shop_NKM_DiscCopyUpgradeButton = 111087723,
        WebLink_Shop_NKM_DataBurningAdGraphic = 111087724,
        WebLink_Shop_NKM_DiscCopyAdGraphic = 111087725,
        WebLink_Shop_NKM_AdDialog = 111087726,
        WebLink_NKM_Photobook_Start = 111087740,
        WebLink_NKM_Photobook_Help = 111087741,
        WebLink_NKM_Kwick_Registration = 111087742,
        WebLink_NKM_Kwick_Terms = 111087743,
        /// <summary>
        /// Ids 111124001 to 111124013 form an unbroken run of thirteen members.
        /// </summary>
        WebLink_GSA_BIU = 111124001,
        WebLink_GSA_NBR = 111124002,
        WebLink_GSA_NKM = 111124003,
        WebLink_GSA_NRE = 111124004,
        WebLink_GSA_NV = 111124005,
        WebLink_GSA_Manuals = 111124006,
        WebLink_GSA_Contact = 111124007,
        WebLink_WAP_Contact = 111124008,
        WebLink_GSA_MyEllemex = 111124009,
        WebLink_GSA_EllemexForums = 111124010,
        WebLink_WAP = 111124011,
        WebLink_GSA = 111124012,
        WebLink_WAP_FreeTools = 111124013,
        /// <summary>
        /// Here the values jump to the sparse 111998xxx block; 111998021 to 111998025 are
        /// consecutive, and then 111998032 follows.
        /// </summary>
        WebLink_NPI_InstallN11Win8 = 111998001,
        WebLink_SystemUpdate = 111998015,
        WebLink_WER_Response_Ellemex3 = 111998021,
        WebLink_WER_Response_Ellemex4 = 111998022,
        WebLink_WER_Response_Ellemex5 = 111998023,
        WebLink_WER_Response_Ellemex55 = 111998024,
        WebLink_ManualsAndHelpFiles = 111998025,
        WebLink_WER_Response_Ellemex6 = 111998032,
        /// <summary>
        /// 111998045 and 111998046 are consecutive, 111998047 names no member, and 111998048 to
        /// 111998055 run without a gap.
        /// </summary>
        WebLink_TheFreeImageProject = 111998045,
        WebLink_CxImage = 111998046,
        WebLink_Comctl32RedistDownload = 111998048,
        WebLink_LightScribe = 111998049,
        WebLink_DCOM95Redistributables = 111998050,
        WebLink_DirectXHome = 111998051,
        WebLink_IEDownloads = 111998052,
        WebLink_WindowsMediaPlayer = 111998053,
        WebLink_SoftPhoneDXDownload = 111998054,
        WebLink_GeneralCleanTool = 111998055,
        WebLink_DriveRestore = 111998088,
        WebLink_PRQStarter = 111998099,
        WebLink_UNDEF_TVWizardFrequencyUpdate = 111998531,
        WebLink_Windows8 = 111998532,
        WebLink_Photo_Crayon_EULA = 111998533,
        WebLink_Shop_NCOM_ActiveXSerialcheck = 111999614,
        WebLink_Shop_NCOM_SerialfinderSerialcheck = 111999701,
        WebLink_Shop_NCOM_NewsletterSerialcheck = 111999714,
        /// <summary>
        /// Ids with the leading digits 121 begin here and keep ascending from the 111 block above.
        /// </summary>
        WebLink_Shop_BIU_N12ImageTool = 121003112,
        WebLink_NKM_Missing_BD_Player = 121087801,
        /// <summary>
        /// The twenty members from 121130001 to 121130020 are consecutive, each one greater than
        /// the member above it.
        /// </summary>
        WebLink_NV12_Sample_Image_Pack_Download = 121130001,
        WebLink_NV12_Sample_Video_Pack_Download = 121130002,
        WebLink_NV12_Effect_Template_Pack_Download = 121130003,
        WebLink_NV12_Transition_Template_Pack_Download = 121130004,
        WebLink_NV12_Transition_Template_Pack2_Download = 121130005,
        WebLink_NV12_Transition_Template_Pack3_Download = 121130006,
        WebLink_NV12_Clipart_Template_Pack_Download = 121130007,
        WebLink_NV12_PiP_Template_Pack_Download = 121130008,
        WebLink_NV12_PiP_Template_Pack2_Download = 121130009,
        WebLink_NV12_PiP_Template_Pack3_Download = 121130010,
        WebLink_NV12_Movie_Theme_Template_Pack_Download = 121130011,
        WebLink_NV12_Movie_Theme_Template_Pack2_Download = 121130012,
        WebLink_NV12_Movie_Theme_Template_Pack3_Download = 121130013,
        WebLink_NV12_Movie_Theme_Template_Pack4b_Download = 121130014,
        WebLink_NV12_Movie_Theme_Template_Pack5_Download = 121130015,
        WebLink_NV12_Movie_Theme_Template_Pack6_Download = 121130016,
        WebLink_NV12_Menu_Template_Pack_Download = 121130017,
        WebLink_NV12_Menu_Template_Pack2_Download = 121130018,
        WebLink_NV12_Menu_Template_Pack3_Download = 121130019,
        WebLink_NV12_Whole_Content_Package_Download = 121130020,
        /// <summary>
        /// WebLink_Max is one above the last real id (121130020 + 1 = 121130021). A check such as
        /// id &gt; WebLink_Invalid &amp;&amp; id &lt; WebLink_Max accepts every member but also
        /// admits unnamed values in the gaps.
        /// </summary>
        WebLink_Max = 121130021,
    }
}
