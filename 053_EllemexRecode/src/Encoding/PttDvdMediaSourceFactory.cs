/*
 * Opens a DVD from a path and wraps it in a media source tied to a new PTT transcoder. The
 * requested type picks the transcoder and the result class: DVD-to-file gives a plain media
 * source, DVD-to-DVD a shrinking one, and both use the same video DVD source configurator. When
 * the source is still named DVD, it is renamed from the folder layout: a VIDEO_TS folder takes its
 * parent's name, or at a drive root the volume label.
 */
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Encoding.PTT.MediaSource;
using NMTTranscoderLib;
using System;
using System.Text;
using System.IO;

namespace Ellemex.Recode.Encoding
{
    public static class PttDvdMediaSourceFactory
    {
        public static PttDvdMediaSource Create(string sourcePath, PttDvdMediaSourceType type)
        {
            PttDvdMediaSource result = null;

            // Any failure opening the DVD or building the source is swallowed, and the caller gets
            // null.
            try
            {
               
                var dvd = new NMTVideoDvdClass();

                dvd.OpenVideoDvd(sourcePath);

                result = PttDvdMediaSourceFactory.CreateFromVideoDvd(dvd, type);

            }
            catch (Exception)
            {
            }

            return result;
        }

        public static PttDvdMediaSource CreateFromVideoDvd(NMTVideoDvd dvd,PttDvdMediaSourceType type)
        {
            PttDvdMediaSource result = null;
            INMTranscoderManager manager = new NMTranscoderManagerClass();

            INMTranscoder transcoder = null;
            INMTranscoderConfiguratorSourceVideoDvd configurator = null;
            string sourcePath = dvd.VideoDvdPath;

            // A type matching neither case leaves result null, and null is returned.
            switch (type)
            {
                case PttDvdMediaSourceType.DvdToFile:
                    transcoder = manager.CreateTranscoder("NMT.TranscoderId.DvdToFile..{BF73B917-6BEB-4D03-9E3F-6EC8C5CE4996}");
                    configurator = transcoder.GetTranscoderSource().GetSourceConfigurator("NMT.Configurator.Source.VideoDvd..{CF02FBBE-4D0C-49D1-B0F6-63B54D4CA390}") as INMTranscoderConfiguratorSourceVideoDvd;
                    // Attaches the opened DVD to the transcoder's source configurator before the
                    // media source is built.
                    configurator.VideoDvd = dvd;
                    result = new PttDvdMediaSource(dvd, transcoder, sourcePath);
                    break;
                case PttDvdMediaSourceType.DvdToDvd:
                    transcoder = manager.CreateTranscoder("NMT.TranscoderId.DvdToDvd..{FE5CDA7D-A153-43b8-B933-9C981FDF7019}");
                    configurator = transcoder.GetTranscoderSource().GetSourceConfigurator("NMT.Configurator.Source.VideoDvd..{CF02FBBE-4D0C-49D1-B0F6-63B54D4CA390}") as INMTranscoderConfiguratorSourceVideoDvd;
                    configurator.VideoDvd = dvd;
                    result = new PttDvdShrinkingMediaSource(dvd, transcoder, sourcePath);
                    break;
            }

            if (result != null && result.Name == "DVD")
            {
                DirectoryInfo dvdFolder = new DirectoryInfo(sourcePath);

                if (dvdFolder != null)
                {
                    // Example: for Movies\Film\VIDEO_TS the name becomes Film; for D:\VIDEO_TS the
                    // parent is the root D:\, which has no parent, so the drive's volume label is
                    // used if non-empty.
                    if (dvdFolder.Name.Equals("VIDEO_TS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        DirectoryInfo parentFolder = dvdFolder.Parent;

                        if (parentFolder != null)
                        {
                            if (parentFolder.Parent != null)
                            {
                                result.Name = parentFolder.Name;
                            }
                            else
                            {
                                DriveInfo driveMaster = new DriveInfo(parentFolder.Name);
                                if (driveMaster != null && !String.IsNullOrEmpty(driveMaster.VolumeLabel))
                                {
                                    result.Name = driveMaster.VolumeLabel;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other folder, such as one holding the DVD files directly, names the
                        // source after itself.
                        result.Name = dvdFolder.Name;
                    }
                }
            }

            return result;
        }
    }
}
