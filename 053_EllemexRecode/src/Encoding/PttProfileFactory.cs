/*
 * Chooses a transcoder profile type string from the container format and creates the profile
 * through TranscodeHelper.CreateProfileNG. A known video encoding selects among the video
 * container cases. Unknown video selects the audio-only cases, where only Mp3 also looks at the
 * audio encoding. Any pairing that is not matched, such as Wav with a known video encoding, logs a
 * warning and returns null, so callers must handle a null profile.
 */
using NMTTranscoderLib;
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Encoding
{
    public static class PttProfileFactory
    {
        public static INMTranscoderProfileGeneric CreateProfile(ContainerFormats container, AudioEncoding audio, VideoEncoding video)
        {
            // The video encoding picks the branch before the container is looked at. Dolby_D
            // therefore gets the generic video profile when video is set, and the same profile as
            // M4A when video is Unknown.
            if (video != VideoEncoding.Unknown)
            {
                switch (container)
                {
                    case ContainerFormats.Avi:
                    case ContainerFormats.Dolby_D:
                    case ContainerFormats.Flv:
                    case ContainerFormats.Mkv:
                    case ContainerFormats.Mpg:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}");
                    }
                    case ContainerFormats.Mpeg_2:
                    {
                        return TranscodeHelper.CreateProfileNG("NMT.ProfileType.Video.MPEG..{8A09E08B-3357-4107-96EE-31A8418A33F6}");
                    }
                    // Wmv here and Wma in the audio branch share one profile type string.
                    case ContainerFormats.Wmv:
                    {
                        return TranscodeHelper.CreateProfileNG("NMT.ProfileType.WindowsMedia.Generic..{C541A5C6-985F-4266-8D6B-BDD107D24900}");
                    }
                }
            }
            else
            {
                switch (container)
                {
                    case ContainerFormats.Mp3:
                    {
                        // Only Mp3HD changes the profile; every other audio encoding in an Mp3
                        // container gets the plain Mp3 profile.
                        if (audio == AudioEncoding.Mp3HD)
                        {
                            return TranscodeHelper.CreateProfileNG(
                                "NMT.ProfileType.Audio.Mp3Hd..{5FFFC79B-AFA7-48C9-8295-6A8353A18A3A}");
                        }
                        else
                        {
                            return TranscodeHelper.CreateProfileNG("NMT.ProfileType.Audio.Mp3..{14B282E9-A688-40d0-B2F9-6267C93ED5FF}");
                        }
                    }
                    case ContainerFormats.Ogg:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.Audio.OGG.Vorbis..{990E624F-78F5-4861-A5AA-B9BA28DFE609}");
                    }
                    case ContainerFormats.Aiff:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.Audio.AIFF..{B6EE74E4-0402-452a-87A0-79A739C31579}");
                    }
                    case ContainerFormats.Ape:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.Audio.Ape..{C61C6AE2-9C0B-40D2-9E37-C45E339576C3}");
                    }
                    case ContainerFormats.Flac:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.Audio.Flac..{108BA89D-6003-44ea-927C-8A8C9DC25B08}");
                    }
                    case ContainerFormats.Wma:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.WindowsMedia.Generic..{C541A5C6-985F-4266-8D6B-BDD107D24900}");
                    }
                    case ContainerFormats.M4A:
                    case ContainerFormats.Dolby_D:
                    {
                        return TranscodeHelper.CreateProfileNG(
                            "NMT.ProfileType.Audio.AAC..{2BCD688E-F531-40d3-9431-577B4ECD3454}");
                    }
                    case ContainerFormats.Wav:
                        {            
                            return TranscodeHelper.CreateProfileNG("NMT.ProfileType.Audio.Wave..{19307486-26A9-4515-A8BF-D1B9A299B41C}");
                        }
                }
            }

            Logger.Warn("Not able to create a transcoder profile! Unknown container: " + container);
            return null;
        }
    }
}
