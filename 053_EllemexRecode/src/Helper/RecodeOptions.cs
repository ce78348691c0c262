using System.IO;
using System.Xml.Serialization;
using Ellemex.Recode.Helper.SubOptions;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// All options of Recode, as they are saved in the user settings.
    /// </summary>
    public class RecodeOptions
    {
        public RecodeOptions()
        {
            GeneralOptions = new RecodeOptionsGeneral();
            ImportOptions = new RecodeOptionsImport();
            OutputOptions = new RecodeOptionsOutput();
            DiscOptions = new RecodeOptionsDisc();
            DevicesAndProfilesOptions = new RecodeOptionsDevicesAndProfiles();
            Pathes = new RecodeOptionsPathes();
            PerformanceOptions = new RecodeOptionsPerformance();
            ViewPrefs = new RecodeOptionsViewPrefs();
            Misc = new RecodeOptionsMisc();
            Playback = new RecodeOptionsPlayback();
            Warnings = new WarningMessages();
            MainWindowPos = new WindowPos();
            DiscRipping = new RecodeOptionsDiscRipping();
            Transcoding = new RecodeBaseJobTypeOptions();
            Audio = new RecodeBaseJobTypeOptions();
            BD = new RecodeBaseJobTypeOptions();
            VideoEditing = new VideoEditingOptions();
        }

        public RecodeOptionsGeneral GeneralOptions { get; set; }
        public RecodeOptionsImport ImportOptions { get; set; }
        public RecodeOptionsOutput OutputOptions { get; set; }
        public RecodeOptionsDisc DiscOptions { get; set; }
        public RecodeOptionsDevicesAndProfiles DevicesAndProfilesOptions { get; set; }
        public RecodeOptionsPathes Pathes { get; set; }
        public RecodeOptionsPerformance PerformanceOptions { get; set; }
        public RecodeOptionsViewPrefs ViewPrefs { get; set; }
        public RecodeOptionsMisc Misc { get; set; }
        public RecodeOptionsPlayback Playback { get; set; }
        public WarningMessages Warnings { get; set; }
        public WindowPos MainWindowPos { get; set; }

        /// <summary>
        /// The last choices of the DVD jobs.
        /// </summary>
        public RecodeOptionsDiscRipping DiscRipping { get; set; }

        /// <summary>
        /// The last choices of the video file jobs.
        /// </summary>
        public RecodeBaseJobTypeOptions Transcoding { get; set; }

        /// <summary>
        /// The last choices of the audio file jobs.
        /// </summary>
        public RecodeBaseJobTypeOptions Audio { get; set; }

        /// <summary>
        /// The last choices of the Blu-ray jobs.
        /// </summary>
        public RecodeBaseJobTypeOptions BD { get; set; }

        /// <summary>
        /// The settings of the crop and trim editor.
        /// </summary>
        public VideoEditingOptions VideoEditing { get; set; }

        /// <summary>
        /// A copy of the options that shares nothing with them (made the way they are saved).
        /// </summary>
        public static RecodeOptions CopyFrom(RecodeOptions options)
        {
            if (options == null)
            {
                return null;
            }
            var serializer = new XmlSerializer(typeof(RecodeOptions));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, options);
                stream.Position = 0;
                return (RecodeOptions)serializer.Deserialize(stream);
            }
        }
    }
}
