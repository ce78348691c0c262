using System;
using System.Linq;
using System.Text;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Encoding;

namespace Ellemex.Recode.Helper.Serializer
{
    /// <summary>
    /// Picks default audio streams per title from the user's language and format settings; if
    /// nothing matches, every stream of the item is enabled instead.
    /// </summary>
    public class AudioPreferences
    {
        /// <summary>
        /// This method tries to preselect the audiostreams for all alltitles relying
        /// on the user's preferences and is disabling all other audio streams.
        /// Because this is made for a Ellemex Recode specific setting this method
        /// assumes that there are no audiostreams enabled.
        /// </summary>
        public static bool ApplyDVD(IDvdItem dvdMediaSource)
        {
            // Iterate through all items and filter out the relevant ones.
            foreach (var item in dvdMediaSource.Descendants())
            {
                // Only titles and menus carry audio streams that need a preselection; other
                // descendants are skipped.
                if (item is IDvdTitle || item is IDvdMenu)
                {
                    ApplyIt(item as IDvdItem);
                }
            }
            // The result is always true, even when no title or menu was found.
            return true;
        }


        /// <summary>
        /// Unlike the DVD path, only titles that are already enabled are touched, and a null source
        /// is a no-op.
        /// </summary>
        internal static void ApplyBD(IItem mediaSource)
        {
            if (mediaSource != null)
            {
                // Iterate through all items and filter out the relevant ones.
                var titles = mediaSource.Descendants()
                    .Where(item => item is PttBdTitle && item.Enabled);

                foreach (var title in titles)
                {
                    ApplyIt(title);
                }
            }
        }

        /// <summary>
        /// Returns true when at least one audio stream ended up enabled; with no audio streams at
        /// all it returns false.
        /// </summary>
        private static bool ApplyIt(IItem mediaItem)
        {
            // Select all audiostreams and write them in the allAudioStreams variable.
            var allAudioStreams = mediaItem.Descendants()
              .Where(a => a is IAudioStream)
              .Select(a => a as IAudioStream);

            // Counts enabled streams; zero triggers the enable-all fallback below, including when
            // preselection is switched off.
            int count = 0;

            // Determine if the user wants the preferences to be applied
            if (Ellemex.Recode.Properties.Settings.Default.Options.OutputOptions
                .PreselectFollowingLanguagesForAudio)
            {
                // Unknown means "no format preference", so the format check below lets every
                // stream through.
                Ellemex.Recode.CommonContracts.Encoding.AudioEncoding setAudioFormat =
                    Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.Unknown;

                // Determine the audio format for the internal CommonConctracts enum.
                if (Settings.Default.Options.OutputOptions.PreferedAudioFormat != ViewModels.AudioFormat.All)
                {
                    // A preferred format with no case here leaves the value at Unknown, which also
                    // accepts any format.
                    switch (Ellemex.Recode.Properties.Settings.Default.Options.OutputOptions.PreferedAudioFormat)
                    {
                        case ViewModels.AudioFormat.DolbyDigital:
                            setAudioFormat = Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.Ac3;
                            break;
                        case ViewModels.AudioFormat.DTS:
                            setAudioFormat = Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.DTS;
                            break;
                        case ViewModels.AudioFormat.LinearPCM:
                            setAudioFormat = Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.Lpcm;
                            break;
                    }
                }

                // Would a filter be set relying on the languages.
                bool filterLanguages = Settings.Default.Options.
                    OutputOptions.ListOfPreselectedLanguagesForAudio.Count() > 0;

                // Retrieve all languages which were marked in the settings as preferred.
                var standardLanguages = LangHelper.CreateLanguageItems(
                    Ellemex.Recode.Properties.Settings.Default.Options.OutputOptions.
                    ListOfPreselectedLanguagesForAudio, true)
                    .Select(a => a.TwoLetterCode)
                    .ToArray();

                // Iterate through all audiostreams.
                foreach (var audio in allAudioStreams)
                {
                    /// The audio preferences are applied if there is 
                    /// no filter set relying on languages or if the audio stream is part
                    /// of the preferences.
                    if (!filterLanguages || standardLanguages.Contains(audio.TwoLetterLC))
                    {
                        /// Next thing to do is to determine if there is a preference for a specific format
                        if (setAudioFormat == Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.Unknown ||
                            (audio != null && audio.Format == setAudioFormat))
                        {
                            // A stream is enabled only when it passes both the language rule and
                            // the format rule.
                            audio.Enabled = true;
                            count++;
                        }
                        else
                        {
                            audio.Enabled = false;
                        }
                    }
                    else
                    {
                        /// .. else if the audio stream doesn't apply to the rules, 
                        /// the audio stream will be disabled.
                        audio.Enabled = false;
                    }
                }
            }

            /// If no audiostreams were enabled following the preferences
            /// all audiostreams are beeing enabled.
            if (count == 0)
            {
                // The query is lazy and runs again here, so it sees the streams as this method
                // just changed them.
                foreach (var audio in allAudioStreams)
                {
                    audio.Enabled = true;
                    count++;
                }
            }
            return count > 0;
        }
    }
}
