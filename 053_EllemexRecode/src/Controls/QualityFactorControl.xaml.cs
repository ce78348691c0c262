/*
 * Keeps a quality value, its bounds and the encoder bitrates of a job view model in step.
 * Assigning JobViewModel subscribes to that view model's PropertyChanged, and a change to a listed
 * size-affecting property, or to Quality outside VBR mode, runs UpdateQualityCore. That method
 * derives a bitrate range, maps it to Minimum and Maximum, clamps Quality and calls UpdateEncoder,
 * which writes bitrates into the encoders, refreshes the size estimate and reads quality back.
 * Bitrate and QualityFactor are plain properties computed from Quality through EncoderQuality, so
 * changes to them are announced by raising PropertyChanged. Text box handlers filter typed and
 * pasted input.
 */
namespace Ellemex.Recode.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using Ellemex.Recode.CommonContracts.Encoding;
    using Ellemex.Recode.Encoding;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.JobManager;
    using Ellemex.Recode.ViewModels;


    /// <summary>
    /// Interaction logic for QualityFactorControl.xaml
    /// </summary>
    public partial class QualityFactorControl : UserControl, INotifyPropertyChanged
    {
        public QualityFactorControl()
        {
            this.InitializeComponent();
        }

        public MediaContentJobVM JobViewModel
        {
            get { return (MediaContentJobVM)this.GetValue(JobViewModelProperty); }
            set { this.SetValue(JobViewModelProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Quality
        {
            get { return (double)GetValue(QualityProperty); }
            set { SetValue(QualityProperty, value); }
        }

        public double VBRQuality
        {
            get { return (double)GetValue(VBRQualityProperty); }
            set { SetValue(VBRQualityProperty, value); }
        }

        public int MaximumBitrate
        {
            get { return (int)GetValue(MaximumBitrateProperty); }
            set { SetValue(MaximumBitrateProperty, value); }
        }

        private EncoderQuality.VideoProperties GetVideoProperties()
        {
            // Built fresh on every call so it always reflects the current base profile and media
            // info; callers must check JobViewModel for null first, since this dereferences it.
            EncoderQuality.VideoProperties videoProperties = new EncoderQuality.VideoProperties(this.JobViewModel.CurrentBaseProfileInfo, this.JobViewModel.MediaInfo);

            return videoProperties;
        }

        public int Bitrate
        {
            get
            {
                if (this.JobViewModel == null)
                {
                    return 0;
                }
                // Derived from Quality and the default encoder's bitrate property, so it has no
                // storage of its own and reads 0 while no view model is attached.
                return EncoderQuality.GetBitrateForQualityValue(this.GetVideoProperties(), this.JobViewModel.Encoder.Default.Video.Bitrate, this.Quality);
            }
            set
            {
                if (this.JobViewModel != null)
                {
                    IEncoderProperty<int> prop = this.JobViewModel.Encoder.Default.Video.Bitrate;
                    // The requested bitrate is first snapped to a value the encoder property
                    // accepts, then stored as Quality, so reading Bitrate back gives the snapped
                    // value; setting Quality can in turn start the OnQualityChanged chain.
                    int best = NumericPropertiesHelper.GetBestMatchingValue(prop, value, false);
                    this.Quality = EncoderQuality.GetQualityValueForBitrate(this.GetVideoProperties(), best, prop);
                }
            }
        }

        public double QualityFactor
        {
            get
            {
                if (this.JobViewModel == null)
                {
                    return 0.0;
                }
                // Goes through Bitrate, which itself comes from Quality; the setter runs the
                // reverse way, factor to bitrate to Quality.
                return EncoderQuality.GetQualityFactorForBitrate(this.GetVideoProperties(), this.Bitrate);
            }

            set
            {
                if (this.JobViewModel != null)
                {
                    this.Bitrate = EncoderQuality.GetBitrateForQualityFactor(this.GetVideoProperties(), value);
                }
            }
        }

        private void UpdateEncoder()
        {
            DispatcherHelper.InvokeAccessAction(this.Dispatcher, () => this.UpdateEncoderCore());
        }

        private void UpdateEncoderCore()
        {
            if (this.JobViewModel != null)
            {
                RecodeBaseProfile profile = this.JobViewModel.CurrentBaseProfileInfo;
                // Outside VBR, a fit-to-target output has its bitrate derived from the target size
                // across the whole encoder set; every other case sets each encoder's bitrate from
                // the profile individually.
                if (profile.VideoBitRateModeID.ID != BitrateMode.VBR && profile.OutputSizeTypeID.ID == OutputSizeTypes.FitToTarget)
                {
                    EncoderFactory.SetFitToTargetBitrate(this.JobViewModel.Encoder, profile.OutputFitToTargetSizeID.NumValue, this.JobViewModel.MediaSource);
                }
                else
                {
                    foreach (var encoder in this.JobViewModel.Encoder.Encoders)
                    {
                        EncoderFactory.SetVideoBitrate(encoder, profile);
                    }
                }

                // Runs after the bitrates are written so the estimate uses the new values.
                this.JobViewModel.MediaSource.UpdateEstimatedSize();

                if (this.JobViewModel.CurrentBaseProfileInfo.VideoBitRateModeID.ID != BitrateMode.VBR)
                {
                    double quality = this.JobViewModel.Encoder.Default.GetQualityValue();
                    // Clamps the encoder's reported quality into the current bounds, e.g. Minimum
                    // 0.2, Maximum 0.9 and a reported 0.95 give 0.9. If this changes Quality,
                    // OnQualityChanged runs UpdateQuality again; WPF only raises the callback when
                    // the value actually differs, so the cycle ends once Quality stops moving.
                    this.Quality = Math.Max(this.Minimum, Math.Min(this.Maximum, quality));
                }
            }
        }

        private void UpdateQuality()
        {
            DispatcherHelper.InvokeAccessAction(this.Dispatcher, () => this.UpdateQualityCore());
        }

        private void UpdateQualityCore()
        {
            if (this.JobViewModel == null || this.JobViewModel.Encoder == null)
            {
                return;
            }

            EncoderQuality.VideoProperties v = this.GetVideoProperties();

            // Without a frame size the bitrate-to-quality mapping is not attempted, and the
            // bounds, Quality and encoder are left untouched.
            if (v.Width == 0 || v.Height == 0)
            {
                return;
            }
          
            int minBitrate = 0;
            int maxBitrate = 0;
            // If the bitrate property is unsupported, Minimum and Maximum keep their old values
            // and Quality is only clamped into 0 to 1.
            double newMin = 0, newMax = 1;
            IEncoderProperty<int> prop = this.JobViewModel.Encoder.Default.Video.Bitrate;

            if (prop.IsSupported)
            {
                VideoEncoding encoding = this.JobViewModel.CurrentMasterProfileInfo.VideoFormatID.ID;
                
                SupportedValueRange<int> supported = prop.SupportedRange;
                minBitrate = supported.Min;
                maxBitrate = supported.Max;

                // The master profile's limitation can only narrow the supported range, e.g.
                // supported 100000 to 20000000 with a limitation of 500000 to 8000000 gives 500000
                // to 8000000; a limit wider on one side leaves that side unchanged.
                if (this.JobViewModel.CurrentMasterProfileInfo.HasBitrateLimitation(encoding))
                {
                    Tuple<int, int> limits = this.JobViewModel.CurrentMasterProfileInfo.GetBitrateLimitation(encoding);
                    if (limits.Item1 > minBitrate)
                    {
                        minBitrate = limits.Item1;
                    }
                    if (limits.Item2 < maxBitrate)
                    {
                        maxBitrate = limits.Item2;
                    }
                }

                this.MaximumBitrate = maxBitrate;

                if (prop.IsSupported)
                {
                    // The bitrate bounds are turned into quality bounds, so the control's range
                    // always matches the reachable bitrates.
                    this.Minimum = newMin = EncoderQuality.GetQualityValueForBitrate(v, minBitrate, prop);
                    this.Maximum = newMax = EncoderQuality.GetQualityValueForBitrate(v, maxBitrate, prop);
                }
            }

            // Clamping happens before UpdateEncoder so the encoder never receives a quality
            // outside the new range; Bitrate and QualityFactor are then announced because bindings
            // cannot observe computed properties otherwise.
            this.Quality = Math.Max(newMin, Math.Min(newMax, this.Quality));
            this.UpdateEncoder();
            this.OnPropertyChanged("Bitrate");
            this.OnPropertyChanged("QualityFactor");
        }

        /// <summary>
        /// View-model property names whose change triggers a full recompute in
        /// OnProfilePropertyChanged; matching is by exact string, so a property missing here never
        /// refreshes the range.
        /// </summary>
        private readonly string[] _sizeAffectingProperties = new string[] 
        {
            "AspectRatioID", 
            "EstimatedResolution",
            "ResolutionID", 
            "ResolutionX", 
            "ResolutionY", 
            "FrameRateID",
            "VideoFormatID", 
            "EncodingMethodID", 
            "AudioChannelID",
            "AudioSamplingRateID", 
            "AudioBitRateID", 
            "AudioBitRateModeID",
            "AudioFormatID", 
            "AudioQuality",
            "OutputFitToTargetSizeID",
            "OutputSizeTypeID",
            "IsManualSetQuality"
        };


        /// <summary>
        /// Returns true for an empty string because the loop never runs; char.IsNumber passes any
        /// Unicode numeric character, not only 0 to 9.
        /// </summary>
        private bool AreAllValidNumericChars(string str)
        {
            foreach (char c in str)
            {
                if (!char.IsNumber(c)) 
                   return false;
            }
            return true;
        }

        private void tbBitrate_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled swallows the typed text, so a non-numeric key never
            // reaches the text box; pasting bypasses this and is checked separately.
            e.Handled = !AreAllValidNumericChars(e.Text);
        }

        private void tbBitrate_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Paste data that is not a string is rejected outright.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                string clipboard = (string)e.DataObject.GetData(typeof(String));
                if (!AreAllValidNumericChars(clipboard))
                    e.CancelCommand();
            }
            else
            {
                e.CancelCommand();
            }
        }

        private void tbBitrate_KeyDownHandler(object sender, KeyEventArgs e)
        {
            // Return moves focus to the default button of the current view model; the key is
            // marked handled even when no view model exists, so it does not travel further.
            if (e.Key == Key.Return)
            {
                MainVMBase vm = Locator.Instance.MasterVM.CurrentViewModel;
                if (vm != null)
                {
                    vm.FireMoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
                }
                e.Handled = true;
            }
        }

        private void OnProfilePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A linear scan over the name array; unrelated property changes are ignored.
            if (this._sizeAffectingProperties.Contains(args.PropertyName))
            {
                this.UpdateQuality();
            }
        }

        private static void OnQualityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            QualityFactorControl quality = d as QualityFactorControl;
            // Quality changes trigger a full recompute only outside VBR; in VBR mode VBRQuality
            // drives the encoder instead.
            if (quality != null && quality.JobViewModel != null && 
                quality.JobViewModel.CurrentBaseProfileInfo.VideoBitRateModeID.ID != BitrateMode.VBR)
            {
                quality.UpdateQuality();
            }
        }

        private static void OnVBRQualityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            QualityFactorControl quality = d as QualityFactorControl;
            if (quality != null && quality.JobViewModel != null &&
                quality.JobViewModel.CurrentBaseProfileInfo.VideoBitRateModeID.ID == BitrateMode.VBR)
            {
                // VBR changes only push values to the encoders; UpdateEncoderCore skips reading
                // quality back in VBR, so no feedback loop starts.
                quality.UpdateEncoder();
            }
        }

        
        /// <summary>
        /// The change callback moves the PropertyChanged subscription from the old view model to
        /// the new one.
        /// </summary>
        public static readonly DependencyProperty JobViewModelProperty = DependencyProperty.Register("JobViewModel", typeof(MediaContentJobVM), typeof(QualityFactorControl), new PropertyMetadata(new PropertyChangedCallback(OnJobViewModelChanged)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(QualityFactorControl), new PropertyMetadata());

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(QualityFactorControl), new PropertyMetadata());

        /// <summary>
        /// No default value is given, so Quality starts at 0.0 until it is set or recomputed.
        /// </summary>
        public static readonly DependencyProperty QualityProperty = DependencyProperty.Register("Quality",
            typeof(double), typeof(QualityFactorControl), new PropertyMetadata(new PropertyChangedCallback(QualityFactorControl.OnQualityChanged)));

        public static readonly DependencyProperty VBRQualityProperty = DependencyProperty.Register("VBRQuality",
            typeof(double), typeof(QualityFactorControl), new PropertyMetadata(new PropertyChangedCallback(QualityFactorControl.OnVBRQualityChanged)));


        public static readonly DependencyProperty MaximumBitrateProperty = DependencyProperty.Register("MaximumBitrate", typeof(int),
                typeof(QualityFactorControl), new PropertyMetadata());

        private static void OnJobViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            QualityFactorControl qualityFactorControl = d as QualityFactorControl;
            // The old view model is unsubscribed before the new one is subscribed, so a replaced
            // view model stops driving this control.
            if (e.OldValue != null)
            {
                ((MediaContentJobVM)e.OldValue).PropertyChanged -= qualityFactorControl.OnProfilePropertyChanged;
            }
            if (e.NewValue != null)
            {
                ((MediaContentJobVM)e.NewValue).PropertyChanged += qualityFactorControl.OnProfilePropertyChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used for Bitrate and QualityFactor, which are not dependency properties.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void tbQualityFactor_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void tbQualityFactor_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                string clipboard = (string)e.DataObject.GetData(typeof(String));
                double dummy = 0.0;
                // Accepts any text double.TryParse can read in the current culture, e.g. "1.5" is
                // allowed and "abc" cancels the paste.
                if (!double.TryParse(clipboard, out dummy))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }
    }

    /// <summary>
    /// Converts between bits per second in the model and kilobits per second in the view.
    /// </summary>
    internal class BpsToKbpsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; integer division truncates, e.g. 128500 shows as 128.
            return (int)value / 1000;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A string such as "128" becomes 128000; text that cannot be converted, such as
                // "12.5" or "abc", throws and yields 0 instead.
                int convert = System.Convert.ToInt32(value);
                return convert * 1000;
            }
            catch
            {
                return 0;
            }
        }
    }
}
