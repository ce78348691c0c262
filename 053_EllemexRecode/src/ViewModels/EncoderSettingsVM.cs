/*
 * Edits the encoder tool settings of a profile on a private copy of EditProfileVM.CurrentProfile.
 * The constructor builds one presenter for each setting; each presenter gets the master profile
 * value, the copy's value and the encoder's option, except for the precision and keyframe
 * presenters, which get no master value. Every presenter reports changes to one callback, which
 * sets ProfileIsChanged. OnOK copies the edited profile back to EditProfileVM and marks it
 * changed; without OnOK the parent's profile is left as it was.
 */
using System.Collections.ObjectModel;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The properties that read EditProfileVM need the constructor argument, so a null
    /// editProfileVM fails at its first use inside the constructor.
    /// </summary>
    public class EncoderSettingsVM : ViewModelBase
    {
        #region Properties

        #region EditProfileVM

        /// <summary>
        /// Parent view model that supplies the master profile, the encoder and the edition flag;
        /// OnOK writes the result into its CurrentProfile.
        /// </summary>
        public EditProfileVM EditProfileVM { get; private set; }

        #endregion

        /// <summary>
        /// Must be set by using <see cref="EditProfileVM.IsEllemexDigital"/>.
        /// </summary>
        public bool IsEllemexDigital
        {
            get
            {
                // Read through to EditProfileVM every time, so it follows that object rather than
                // a value captured at construction.
                return EditProfileVM.IsEllemexDigital;
            }
        }
        /// <summary>
        /// Constant profile, like ReferenceProfile
        /// </summary>
        public RecodeBaseProfile MasterProfile
        {
            get
            {
                // Reference values that every presenter except the precision and keyframe
                // presenters receives next to the edited value.
                return EditProfileVM.MasterProfile;
            }
        }

        /// <summary>
        /// Profile which is edited
        /// </summary>
        public RecodeBaseProfile CurrentProfile { get; private set; }

        public IEncoder Encoder
        {
            get
            {
                // Its Video member supplies the option data that is passed to each presenter.
                return EditProfileVM.Encoder;
            }
        }

        private bool _profileIsChanged;
        /// <summary>
        /// Set to true by any presenter change and raised on every assignment, even when the value
        /// stays the same.
        /// </summary>
        public bool ProfileIsChanged
        {
            get
            {
                return _profileIsChanged;
            }
            set
            {
                _profileIsChanged = value;
                ReportPropertyChanged("ProfileIsChanged");
            }
        }

        /// <summary>
        /// Built in the constructor: general settings always, encoder tools only for the edition
        /// flag.
        /// </summary>
        public Collection<EncoderSettingsTabs> AllTabs { get; set; }
        private EncoderSettingsTabs _currentTab;

        /// <summary>
        /// Tab currently shown; the setter notifies without checking for an equal value.
        /// </summary>
        public EncoderSettingsTabs CurrentTab
        {
            get
            {
                return _currentTab;
            }
            set
            {
                _currentTab = value;
                ReportPropertyChanged("CurrentTab");
            }
        }
        #endregion

        #region ctor
        public EncoderSettingsVM(EditProfileVM editProfileVM)
        {
            this.EditProfileVM = editProfileVM;

            // A fresh copy, so edits here reach EditProfileVM.CurrentProfile only through OnOK.
            CurrentProfile = new RecodeBaseProfile();
            CurrentProfile.CopyFrom(this.EditProfileVM.CurrentProfile);

            AllTabs = new Collection<EncoderSettingsTabs>();
            AllTabs.Add(EncoderSettingsTabs.GeneralSettings);
            // The encoder tools tab is offered only when IsEllemexDigital is true, but its
            // presenters below are built in every case.
            if (IsEllemexDigital)
            {
                AllTabs.Add(EncoderSettingsTabs.EncoderTools);
            }



            // Built with CreateSimple from the copy's EncodingPrecisionID and a list derived from
            // the encoder's video quality; no master value is passed.
            EncodingPrecisionSetting = ListPropertyPresenter<double?>.CreateSimple(
                CurrentProfile.EncodingPrecisionID,
                ViewFactory.EncoderDependantDoubleList(Encoder.Video.Quality),
                OnValueChangedBasic);


            #region EncoderTools

            //Basics
            CabacSettings = new BoolPropertyPresenter(
                MasterProfile.Cabac,
                CurrentProfile.Cabac,
                Encoder.Video.Cabac,
                OnValueChangedBasic);


            // List presenters built with Create get the master value, the edited value and the
            // encoder's option, in that order, like the bool presenters.
            MaxReferenceFramesSettings = ListPropertyPresenter<int?>.Create(
                MasterProfile.MaxReferenceFrames,
                CurrentProfile.MaxReferenceFrames,
                Encoder.Video.MaxReferenceFrames,
                OnValueChangedBasic);


            UMotionVectorsSettings = new BoolPropertyPresenter(
                MasterProfile.UMotionVectors,
                CurrentProfile.UMotionVectors,
                Encoder.Video.UMotionVectors,
                OnValueChangedBasic);

            DeblockingStrengthSettings = ListPropertyPresenter<int?>.Create(
                MasterProfile.DeblockingStrength,
                CurrentProfile.DeblockingStrength,
                Encoder.Video.DeblockingStrength,
                OnValueChangedBasic);

            DeblockingSettings = new BoolPropertyPresenter(
                MasterProfile.Deblocking,
                CurrentProfile.Deblocking,
                Encoder.Video.Deblocking,
                OnValueChangedBasic);

            FourMotionVectorsPMSettings = new BoolPropertyPresenter(
                MasterProfile.FourMotionVectorsPM,
                CurrentProfile.FourMotionVectorsPM,
                Encoder.Video.FourMotionVectorsPM,
                OnValueChangedBasic);
            
            //Prediction
            BidirectPredictionSettings = new BoolPropertyPresenter(
                MasterProfile.BidirectPrediction,
                CurrentProfile.BidirectPrediction,
                Encoder.Video.BidirectPrediction,
                OnValueChangedBasic);

            MaxConsBFramesSettings = ListPropertyPresenter<int?>.Create(
                MasterProfile.MaxConsBFrames,
                CurrentProfile.MaxConsBFrames,
                Encoder.Video.MaxConsBFrames,
                OnValueChangedBasic);

            WPredictionSettings = new BoolPropertyPresenter(
                MasterProfile.WPrediction,
                CurrentProfile.WPrediction, 
                Encoder.Video.WPrediction,
                OnValueChangedBasic);

            QuaterPixelPrecisionSettings = new BoolPropertyPresenter(
                MasterProfile.QuaterPixelPrecision,
                CurrentProfile.QuaterPixelPrecision,
                Encoder.Video.QuaterPixelPrecision,
                OnValueChangedBasic);

            GMotionCompensationSettings = new BoolPropertyPresenter(
                MasterProfile.GMotionCompensation,
                CurrentProfile.GMotionCompensation,
                Encoder.Video.GMotionCompensation,
                OnValueChangedBasic);

            //Quantization
            Transform8x8Settings = new BoolPropertyPresenter(
                MasterProfile.Transform8x8,
                CurrentProfile.Transform8x8,
                Encoder.Video.Transform8x8,
                OnValueChangedBasic);

            PictureLevelSettings = new BoolPropertyPresenter(
                MasterProfile.PictureLevel,
                CurrentProfile.PictureLevel,
                Encoder.Video.PictureLevel,
                OnValueChangedBasic);

            MacroblockLevelSettings = new BoolPropertyPresenter(
                MasterProfile.MacroblockLevel,
                CurrentProfile.MacroblockLevel,
                Encoder.Video.MacroblockLevel,
                OnValueChangedBasic);

            // The keyframe interval presenter gets only the edited value and the encoder's option,
            // with no master value.
            MaxKeyframeIntervalSettings = new TextIntPropertyPresenter(CurrentProfile.MaxKeyframeInterval, Encoder.Video.MaxKeyframeInterval, OnValueChangedBasic);

            #endregion
        }
        #endregion

        #region private methods

        /// <summary>
        /// The presenter argument is ignored: any change of any type sets the flag, and nothing in
        /// this class sets it back to false.
        /// </summary>
        private void OnValueChangedBasic<T>(ProfilePropertyPresenterBase<T> profilePresenter)
        {
            ProfileIsChanged = true;
        }

        #endregion

        /// <summary>
        /// Copies the edited copy into the parent profile first and then flags the parent as
        /// changed, so the parent holds the new values by the time the flag is raised.
        /// </summary>
        public void OnOK()
        {
            EditProfileVM.CurrentProfile.CopyFrom(CurrentProfile);
            EditProfileVM.ProfileIsChanged = true;
        }

        #region data bound Members

        /// <summary>
        /// Presenters bound by the view; each is assigned once in the constructor and not replaced
        /// later.
        /// </summary>
        public ListPropertyPresenter<double?> EncodingPrecisionSetting { get; private set; }
        public ListPropertyPresenter<int?> MaxReferenceFramesSettings { get; private set; }
        public ListPropertyPresenter<int?> DeblockingStrengthSettings { get; private set; }
        public ListPropertyPresenter<int?> MaxConsBFramesSettings { get; private set; }

        #region checkboxes
        // binding the check boxes explicitly, since there was a datatype issue in the generic logik
        // and the datacontext binding of wpf seemed instable.
        
        /// <summary>
        /// binds the cabac option
        /// </summary>
        public BoolPropertyPresenter CabacSettings { get; private set; }

        public BoolPropertyPresenter UMotionVectorsSettings { get; private set; }
        public BoolPropertyPresenter DeblockingSettings { get; private set; }
        public BoolPropertyPresenter FourMotionVectorsPMSettings { get; private set; }
        public BoolPropertyPresenter BidirectPredictionSettings { get; private set; }
        public BoolPropertyPresenter WPredictionSettings { get; private set; }
        public BoolPropertyPresenter QuaterPixelPrecisionSettings { get; private set; }
        public BoolPropertyPresenter GMotionCompensationSettings { get; private set; }
        public BoolPropertyPresenter Transform8x8Settings { get; private set; }
        public BoolPropertyPresenter PictureLevelSettings { get; private set; }
        public BoolPropertyPresenter MacroblockLevelSettings { get; private set; }
        public TextIntPropertyPresenter MaxKeyframeIntervalSettings { get; private set; }

        #endregion

        #endregion
    }
}
