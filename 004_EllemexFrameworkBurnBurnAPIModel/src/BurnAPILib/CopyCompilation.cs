// Stands in for the native burn engine (BurnAPILib.CopyCompilation): the disc in the source drive,
// read as one data track with the disc's volume label. The source is the virtual recorder, whose
// disc holds what was burned on it. A drive with no disc, or a blank one, can't be read: the burn
// ends with NoSource or SourceIsEmpty (not MediumNotPresent, on which the burn model waits for a
// target disc).
namespace BurnAPILib
{
    using System.Collections.Generic;

    public class CopyCompilation : Compilation, ICopyCompilation
    {
        private VirtualRecorder source;

        public void SetSourceDrive(IOpticalDevice SourceDrive)
        {
            source = (VirtualRecorder)SourceDrive;
        }

        internal override IList<string> SourceFiles
        {
            get { return source == null ? new string[0] : source.Content; }
        }

        internal override string Label
        {
            get { return source == null ? "" : source.GetVolumeLabel(); }
        }

        internal override BurnAPILib_BurnError ReadError
        {
            get
            {
                if (source == null || source.GetMediaType() == BurnAPIMediaType.BurnAPI_MT_NO_DISC)
                    return BurnAPILib_BurnError.BurnAPI_NoSource;
                return source.Content.Count == 0 ? BurnAPILib_BurnError.BurnAPI_SourceIsEmpty : BurnAPILib_BurnError.BurnAPI_NoError;
            }
        }
    }
}
