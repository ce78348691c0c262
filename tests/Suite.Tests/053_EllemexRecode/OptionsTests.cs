extern alias P053;
using System;
using System.IO;
using System.Linq;
using P053::Ellemex.Recode.Helper;
using P053::Ellemex.Recode.Properties;
using P053::Ellemex.Recode.ViewModels;
using Xunit;

namespace Suite.Tests.P053
{
    // OptionsDialogVM needs WPF: the options its pages bind (Options.…) are saved here as its SaveOptions
    // saves them (a copy into Settings.Default.Options, then Save) and read back after a Reload.
    public class OptionsTests
    {
        [Fact]
        public void OptionsSetOnThePagesAreSavedAndReadBack()
        {
            string home = Path.Combine(Path.GetTempPath(), "p053-" + Guid.NewGuid().ToString("N"));
            string[] names = { "XDG_CONFIG_HOME", "APPDATA", "XDG_DATA_HOME", "LOCALAPPDATA" };
            var old = names.Select(Environment.GetEnvironmentVariable).ToArray();
            foreach (var name in names) Environment.SetEnvironmentVariable(name, home);
            // Mono's WindowsBase lacks DependencyObject.GetHashCode, which XmlSerializer calls, so the
            // General options (a DependencyObject) are saved only under .NET Framework.
            bool mono = Type.GetType("Mono.Runtime") != null;
            try
            {
                var options = new RecodeOptions();
                options.ImportOptions.LimitAmountOfImportingMediaFiles = true;
                options.ImportOptions.AmountOfImportingFiles = 7;
                options.ImportOptions.LaunchEllemexMiniHubWithRecode = true;
                options.OutputOptions.PreselectFollowingLanguagesForSubtitle = true;
                options.OutputOptions.PreferedAudioFormat = AudioFormat.DTS;
                options.OutputOptions.KeepOriginalQuality = true;
                options.Playback.Mute = true;
                options.VideoEditing.CropSelectionColor = CropSelectionColor.White;
                options.GeneralOptions.ShowBalloonTipInSystemTray = false;
                options.GeneralOptions.SendEmailTo = true;
                if (mono) options.GeneralOptions = null;

                Settings.Default.Options = RecodeOptions.CopyFrom(options);
                if (mono) Settings.Default.Options.GeneralOptions = null;
                Settings.Default.Save();
                Settings.Default.Options = new RecodeOptions();
                Settings.Default.Reload();

                var back = Settings.Default.Options;
                Assert.Equal(new object[] { true, 7, true, true, AudioFormat.DTS, true, true, CropSelectionColor.White },
                    new object[] { back.ImportOptions.LimitAmountOfImportingMediaFiles, back.ImportOptions.AmountOfImportingFiles,
                        back.ImportOptions.LaunchEllemexMiniHubWithRecode, back.OutputOptions.PreselectFollowingLanguagesForSubtitle,
                        back.OutputOptions.PreferedAudioFormat, back.OutputOptions.KeepOriginalQuality, back.Playback.Mute,
                        back.VideoEditing.CropSelectionColor });
                Assert.False(back.OutputOptions.PreselectFollowingLanguagesForAudio);
                if (!mono)
                {
                    Assert.False(back.GeneralOptions.ShowBalloonTipInSystemTray);
                    Assert.True(back.GeneralOptions.SendEmailTo);
                }
            }
            finally
            {
                Settings.Default.Options = new RecodeOptions();
                for (int i = 0; i < names.Length; i++) Environment.SetEnvironmentVariable(names[i], old[i]);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        // The output page lists its audio formats through the Enumeration extension, whose localized captions
        // need WPF; an enum without them is listed here. A nullable enum type, which the extension takes,
        // lists the values of its enum.
        [Fact]
        public void NullableEnumIsListedByItsValues()
        {
            var members = (EnumerationExtension.EnumerationMember[])new EnumerationExtension(typeof(VideoEditMode?)).ProvideValue(null);
            Assert.Equal(new object[] { VideoEditMode.None, VideoEditMode.Trim, VideoEditMode.Crop }, members.Select(m => m.Value));
            Assert.Equal(new[] { "None", "Trim", "Crop" }, members.Select(m => m.Description));
        }
    }
}
