/*
 * Sets up a DVD recompilation encoder by handing the base encoder a newly created DVD profile. The
 * constructor then binds target size, split size, quality focus, menu quality, PUOP and
 * layer-break properties to that profile's property container. All of these except the two size
 * properties are then seeded from the user's saved output and disc options.
 */
#region Using Directives

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.JobManager;
using NMTTranscoderLib;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Properties;

#endregion

namespace Ellemex.Recode.Encoding.PTT
{
    public class PttDvdEncoder : PttEncoder
    {
        #region Members

        public IEncoderProperty<long> SplitSize { get; private set; }
        public IEncoderProperty<QualityDistribution> QualityFocus { get; private set; }
        public IEncoderProperty<bool> PUOPs { get; private set; }
        public IEncoderProperty<bool> LayerBreak { get; private set; }
        public IEncoderProperty<bool> KeepMenusInOriginalQuality { get; private set; }

        #endregion

        #region Constructors

        public PttDvdEncoder(RecodeBaseProfile baseProfile) :
            base(TranscodeHelper.CreateProfileNG("NMT.ProfileType.Dvd.Recompilation..{614550FC-3CCA-4B74-9411-08141E9743FC}"), baseProfile, 1)
        {
            // TargetSize is inherited from the base encoder and is rebound here to this profile's
            // container.
            TargetSize = new PttLongProperty(Profile.PropertyContainer, "NMT.GeneralProperty.TargetSize");
            SplitSize = new PttLongProperty(Profile.PropertyContainer, "NMT.GeneralProperty.SplitSize");

            // Translates the container's string values to QualityDistribution. Both
            // QualityFocus.None and the converter's default pair yield EvenQuality.
            var qualityConverter = new PropertyConverter<string, QualityDistribution>("", QualityDistribution.EvenQuality)
                                       {
                                           {"QualityFocus.ExtraTitles", QualityDistribution.BestQualityToExtras},
                                           {"QualityFocus.MainMovie", QualityDistribution.BestQualityToMain},
                                           {"QualityFocus.None", QualityDistribution.EvenQuality}
                                       };

            QualityFocus = new PttCustomTypeProperty<string, QualityDistribution>(
                Profile.PropertyContainer, "NMT.GeneralProperty.QualityFocus", qualityConverter);
            // The saved quality option is set through the converter, so it is stored in the
            // container as one of the strings listed above.
            QualityFocus.SetValueIfSupported(Settings.Default.Options.OutputOptions.QualityOption);

            KeepMenusInOriginalQuality = new PttBoolProperty(Profile.PropertyContainer,
                                                             "NMT.GeneralProperty.KeepMenus");
            KeepMenusInOriginalQuality.SetValueIfSupported(Settings.Default.Options.OutputOptions.KeepOriginalQuality);

            PUOPs = new PttBoolProperty(Profile.PropertyContainer, "NMT.GeneralProperty.Puo");
            // The settings name what to remove, while these properties say what to keep, so both
            // are negated: RemovePUOPs true requests Puo false, and RemoveLayerBreak works the
            // same way.
            PUOPs.SetValueIfSupported(!Settings.Default.Options.DiscOptions.RemovePUOPs);

            LayerBreak = new PttBoolProperty(Profile.PropertyContainer, "NMT.GeneralProperty.LayerBreak");
            LayerBreak.SetValueIfSupported(!Settings.Default.Options.DiscOptions.RemoveLayerBreak);
        }

        #endregion
    }
}
