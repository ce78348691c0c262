// Stands in for the native burn engine (BurnAPILib.CopyCompilation): the disc in the source drive,
// read as one data track with the disc's volume label. The source is the virtual recorder, whose
// disc holds what was burned on it.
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
    }
}
